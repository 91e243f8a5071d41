/*
 * Posts a short form-encoded log notice to the log upload URL from the remote version data.
 */
using System.Text;
using UnityEngine.Networking;

public class NetUtils
{
	public static void uploadLog (bool force)
	{
		VersionListVO v = DortaviaCore.httpVersion;
		// Does nothing until the remote version is loaded with a non-empty log_upload_url.
		if (v == null || string.IsNullOrEmpty (v.log_upload_url)) {
			return;
		}
		// bool concatenates as True or False, so the body looks like app=1.2&res_v=5&force=True.
		string body = "app=" + DortaviaCore.packclientVersion.APPVERSION + "&res_v=" + DortaviaCore.clientVersion.res_v + "&force=" + force;
		UnityWebRequest req = new UnityWebRequest (v.log_upload_url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer (), new UploadHandlerRaw (Encoding.UTF8.GetBytes (body)));
		req.SetRequestHeader ("Content-Type", "application/x-www-form-urlencoded");
		// The response is never read; the request is sent and not awaited.
		req.Send ();
	}
}
