namespace Debugger
{
}
