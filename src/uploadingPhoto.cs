/*
 * Collects photo byte arrays in one static list shared by all callers, and reports its count.
 */
using System.Collections.Generic;

public class uploadingPhoto
{
	public static List<byte[]> photoBytesList = new List<byte[]> ();

	public static void addPhotoBytes (byte[] bytes)
	{
		photoBytesList.Add (bytes);
	}

	public static int getCount ()
	{
		return photoBytesList.Count;
	}
}
