/*
 * Keeps a static map from string keys to ChatFaceData. setFace fills or updates an entry by
 * parsing a dotted value, and getFacePath returns an entry, creating and storing a default one for
 * keys it has not seen.
 */
using System.Collections.Generic;

public class ChatFaceManager  {
	static Dictionary<string, ChatFaceData> map = new Dictionary<string, ChatFaceData> ();
	public static void setFace(string k, string v){
		ChatFaceData chatFaceData = null;
		if (map.ContainsKey (k)) {
			chatFaceData = map [k];
		} else {
			chatFaceData = new ChatFaceData ();
			map.Add (k, chatFaceData);
		}
		// Splitting on '.' turns "ui/faces/atlas.smile" into path "ui/faces/atlas" and face
		// "smile"; the atlas name is then the last '/' part, "atlas".
		string[] a = StringUtils.split (v, '.');
		chatFaceData.faceAtlasPath = a [0];
		chatFaceData.faceName = a [1];

		a = StringUtils.split (chatFaceData.faceAtlasPath, '/');
		chatFaceData.faceAtlasName = a [a.Length - 1];
	}
	public static ChatFaceData getFacePath(string f){
		// An unknown key gets a stored default entry, so later calls return the same object and a
		// later setFace overwrites its fields in place.
		if (!map.ContainsKey (f)) {
			ChatFaceData facePath = new ChatFaceData ();
			map.Add (f, facePath);
			facePath.faceAtlasPath = "atlas2/face/faceatlas";
			facePath.faceAtlasName = "faceatlas";
			facePath.faceName = "f1-1";
		}
		return map [f];
	}
}
