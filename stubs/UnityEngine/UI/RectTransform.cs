// Stand-in for the Unity engine's RectTransform layout maths and RectTransformUtility.
namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2 (100, 100);

		internal void CopyRect (RectTransform t)
		{
			anchorMin = t.anchorMin;
			anchorMax = t.anchorMax;
			pivot = t.pivot;
			sizeDelta = t.sizeDelta;
		}

		Rect parentRect {
			get {
				RectTransform p = parent as RectTransform;
				return p == null ? new Rect (0, 0, 0, 0) : p.rect;
			}
		}

		public Rect rect {
			get {
				Rect pr = parentRect;
				Vector2 size = new Vector2 (pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
				return new Rect (-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		Vector2 anchorReference {
			get {
				Rect pr = parentRect;
				return new Vector2 (pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x), pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
			}
		}

		public Vector2 anchoredPosition {
			get {
				Vector2 r = anchorReference;
				return new Vector2 (localPosition.x - r.x, localPosition.y - r.y);
			}
			set {
				Vector2 r = anchorReference;
				localPosition = new Vector3 (r.x + value.x, r.y + value.y, localPosition.z);
			}
		}

		public void SetInsetAndSizeFromParentEdge (Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			Vector2 pos = anchoredPosition;
			anchorMin [axis] = end ? 1 : 0;
			anchorMax [axis] = end ? 1 : 0;
			Vector2 s = sizeDelta;
			s [axis] = size;
			sizeDelta = s;
			pos [axis] = end ? -inset - size * (1 - pivot [axis]) : inset + size * pivot [axis];
			anchoredPosition = pos;
		}

		public void GetLocalCorners (Vector3[] corners)
		{
			Rect r = rect;
			corners [0] = new Vector3 (r.xMin, r.yMin, 0);
			corners [1] = new Vector3 (r.xMin, r.yMax, 0);
			corners [2] = new Vector3 (r.xMax, r.yMax, 0);
			corners [3] = new Vector3 (r.xMax, r.yMin, 0);
		}

		public void GetWorldCorners (Vector3[] corners)
		{
			GetLocalCorners (corners);
			for (int i = 0; i < 4; i++) {
				corners [i] = TransformPoint (corners [i]);
			}
		}
	}

	public static partial class RectTransformUtility
	{
		static Vector3 ScreenToWorld (Vector2 screen, Camera cam)
		{
			return cam == null ? new Vector3 (screen.x, screen.y, 0) : cam.ScreenToWorldPoint (new Vector3 (screen.x, screen.y, 0));
		}

		public static bool ScreenPointToWorldPointInRectangle (RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = ScreenToWorld (screenPoint, cam);
			return rect != null;
		}

		public static bool ScreenPointToLocalPointInRectangle (RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if (rect == null) {
				return false;
			}
			localPoint = rect.InverseTransformPoint (ScreenToWorld (screenPoint, cam));
			return true;
		}
	}
}
