// Stand-in for the Unity engine's RectTransform layout maths and RectTransformUtility.
namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		Vector2 _anchorMin = new Vector2 (0.5f, 0.5f);
		Vector2 _anchorMax = new Vector2 (0.5f, 0.5f);
		Vector2 _pivot = new Vector2 (0.5f, 0.5f);
		Vector2 _sizeDelta = new Vector2 (100, 100);

		public Vector2 anchorMin { get { return _anchorMin; } set { Keep (() => _anchorMin = value); } }
		public Vector2 anchorMax { get { return _anchorMax; } set { Keep (() => _anchorMax = value); } }
		public Vector2 pivot { get { return _pivot; } set { Keep (() => _pivot = value); } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { Keep (() => _sizeDelta = value); } }

		void Keep (System.Action change)
		{
			RectTransform[] list = GetComponentsInChildren<RectTransform> (true);
			Vector2[] kept = new Vector2[list.Length];
			for (int i = 0; i < list.Length; i++) {
				kept [i] = list [i].anchoredPosition;
			}
			change ();
			for (int i = 0; i < list.Length; i++) {
				list [i].anchoredPosition = kept [i];
			}
		}

		internal void CopyRect (RectTransform t)
		{
			_anchorMin = t._anchorMin;
			_anchorMax = t._anchorMax;
			_pivot = t._pivot;
			_sizeDelta = t._sizeDelta;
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
			Vector2 min = anchorMin, max = anchorMax, s = sizeDelta, pos = anchoredPosition;
			min [axis] = end ? 1 : 0;
			max [axis] = end ? 1 : 0;
			s [axis] = size;
			pos [axis] = end ? -inset - size * (1 - pivot [axis]) : inset + size * pivot [axis];
			anchorMin = min;
			anchorMax = max;
			sizeDelta = s;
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

		/// <summary>
		/// Without a camera this stub takes the screen point itself as the world point, at z 0, and
		/// returns true for any non-null rect. Unity instead casts a ray through the screen point
		/// onto the rectangle's plane and returns false when the ray misses it. The local-point
		/// method below starts from the same z 0 point.
		/// </summary>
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
