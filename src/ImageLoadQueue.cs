/*
 * Keeps a static first-in, first-out queue of images waiting to load. Update starts at most ten
 * queued loads per call.
 */
using System.Collections.Generic;

public class ImageLoadQueue {
	
	static private List<DortaviaImage> list = new List<DortaviaImage>();

	static public void addImage(DortaviaImage si){
		DortaviaDebug.loadLog ("ImageLoadQueue",si.source);
		// Adding an image that is already queued moves it to the back, so it appears only once.
		int index = list.IndexOf (si);
		if (index >= 0) {
			list.RemoveAt (index);
		}
		list.Add (si);
	}

	static public void Update(){
		int count = 0;
		// The loop always makes ten passes, and null entries are removed but still count toward
		// the ten.
		while (count < 10) {
			count++;
			if (list.Count > 0) {
				DortaviaImage si = list [0];
				list.RemoveAt (0);
				if (si != null){
					si.loadImgInQueue ();
				}
			}  
		}  
	}

	static public  void removeImage(DortaviaImage si){
		int index = list.IndexOf (si);
		if (index >= 0) {
			list.RemoveAt (index);
		}
	}
}
