namespace sw
{
}
