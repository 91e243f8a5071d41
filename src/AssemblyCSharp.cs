namespace AssemblyCSharp
{
}
