/*
 * Callbacks for patch update progress, completion, errors, stops and CRC failures.
 */
namespace ElviLix
{
	public interface IUpdateListener
	{
		void OnUpdatePatchBreakPointDownload (string patch);

		void OnDownloadProgress (string patch, long curBytes, long totalBytes, long speed);

		void OnDownloadFinish (string patch);

		void OnDownloadError (int code);

		void OnUpdateStop ();

		void OnPatchCrcInvalid (string patch);
	}
}
