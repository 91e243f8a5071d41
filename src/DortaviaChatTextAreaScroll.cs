/// <summary>
/// Adds a settable bNeedEndDrag flag to the text and image area base.
/// </summary>
public class DortaviaChatTextAreaScroll : DortaviaTextImgAreaBase
{
	public bool bNeedEndDrag { get; set; }
}
