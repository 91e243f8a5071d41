/// <summary>
/// Holds a chat face's atlas path, atlas name and face name.
/// </summary>
public class ChatFaceData {
	public string faceAtlasPath = string.Empty;
	public string faceAtlasName = string.Empty;
	public string faceName = string.Empty;
}
