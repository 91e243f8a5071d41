public class DortaviaItemRender : DortaviaComponent
{
}
