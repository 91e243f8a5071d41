using System.Collections.Generic;

public class uploadingPhoto
{
	public static List<byte[]> photoBytesList = new List<byte[]> ();

	public static void addPhotoBytes (byte[] b)
	{
		photoBytesList.Add (b);
	}

	public static int getCount ()
	{
		return photoBytesList.Count;
	}
}
