/*
 * Forwards patch download and install milestones to DortaviaDebug.loadLog, each tagged with a
 * short label. Patch events are logged only once httpVersion is loaded and its report_patch is
 * "1"; otherwise they are dropped. Page reports have no such gate.
 */
namespace ElviLix
{
	public static class CollectionManager
	{
		private static void report (params object[] args)
		{
			// Before httpVersion is loaded, every patch event is silently discarded.
			if (DortaviaCore.httpVersion != null && DortaviaCore.httpVersion.report_patch == "1") {
				DortaviaDebug.loadLog (args);
			}
		}

		public static void OnPatchDownloadStart (string patch, string url, int kind)
		{
			report ("patch start", patch, url, kind);
		}

		public static void OnPatchDownloadError (string id, string url, string desc)
		{
			report ("patch error", id, url, desc);
		}

		public static void OnPatchDownloadRetry ()
		{
			report ("patch retry");
		}

		public static void OnPatchDownloadSwitchLine ()
		{
			report ("patch switch line");
		}

		public static void OnPatchDownloadProgress (string id, int sizeKB, string speedInfo)
		{
			report ("patch progress", id, sizeKB, speedInfo);
		}

		public static void OnPatchDownloadFinish (string id, long sizeKB, string url)
		{
			report ("patch finish", id, sizeKB, url);
		}

		public static void OnPatchInstallSuccess ()
		{
			report ("patch installed");
		}

		public static void OnPatchCrcValid (string url, string msg)
		{
			report ("patch crc", url, msg);
		}

		public static void OnPatchCrcValidFail (string err, bool exp)
		{
			report ("patch crc fail", err, exp);
		}

		public static void OnPatchDownloadFromBreakPoint (string patch, long bytes)
		{
			report ("patch resume", patch, bytes);
		}

		public static class PageCollection
		{
			public static void Report (string code, string info)
			{
				// Unlike the patch events above, this logs on every call.
				DortaviaDebug.loadLog ("page", code, info);
			}
		}
	}
}
