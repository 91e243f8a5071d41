/*
 * Download handler that forwards each received chunk to a callback instead of keeping the body in
 * memory.
 */
using System;
using UnityEngine.Networking;

namespace ElviLix
{
	internal class PatchDownloadHandler : DownloadHandlerScript
	{
		public Action<byte[], int> ReceiveDataAction;

		/// <summary>
		/// The byte array is handed to the Unity base class as a reusable receive buffer for
		/// incoming chunks.
		/// </summary>
		public PatchDownloadHandler(byte[] bytes) : base(bytes)
		{

		}

		/// <summary>
		/// The callback is invoked with no null check, so it must be set before the request is
		/// sent; returning true keeps the transfer going.
		/// </summary>
		protected override bool ReceiveData(byte[] data, int dataLength)
		{
			ReceiveDataAction(data, dataLength);
			return true;
		}
	}
}
