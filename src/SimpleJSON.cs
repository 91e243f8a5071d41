namespace SimpleJSON
{
}
