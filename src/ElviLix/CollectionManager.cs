namespace ElviLix
{
	public static class CollectionManager
	{
		public static void OnPatchDownloadStart (string patch, string url, int kind)
		{
			DortaviaDebug.loadLog ("patch start", patch, url, kind);
		}

		public static void OnPatchDownloadError (string id, string url, string desc)
		{
			DortaviaDebug.loadLog ("patch error", id, url, desc);
		}

		public static void OnPatchDownloadRetry ()
		{
			DortaviaDebug.loadLog ("patch retry");
		}

		public static void OnPatchDownloadSwitchLine ()
		{
			DortaviaDebug.loadLog ("patch switch line");
		}

		public static void OnPatchDownloadProgress (string id, int sizeKB, string speedInfo)
		{
			DortaviaDebug.loadLog ("patch progress", id, sizeKB, speedInfo);
		}

		public static void OnPatchDownloadFinish (string id, long sizeKB, string url)
		{
			DortaviaDebug.loadLog ("patch finish", id, sizeKB, url);
		}

		public static void OnPatchInstallSuccess ()
		{
			DortaviaDebug.loadLog ("patch installed");
		}

		public static void OnPatchCrcValid (string url, string msg)
		{
			DortaviaDebug.loadLog ("patch crc", url, msg);
		}

		public static void OnPatchCrcValidFail (string err, bool exp)
		{
			DortaviaDebug.loadLog ("patch crc fail", err, exp);
		}

		public static void OnPatchDownloadFromBreakPoint (string patch, long bytes)
		{
			DortaviaDebug.loadLog ("patch resume", patch, bytes);
		}

		public static class PageCollection
		{
			public static void Report (string code, string info)
			{
				DortaviaDebug.loadLog ("page", code, info);
			}
		}
	}
}
