// Stand-in for the Unity engine's UnityEngine.UI widgets: plain state (colour, material, sprite, texture, text), sizes from sprites, textures and a fixed-advance font; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent (typeof(RectTransform))]
	[RequireComponent (typeof(CanvasRenderer))]
	public partial class Graphic : UIBehaviour
	{
		static Material _defaultGraphicMaterial;
		protected Material m_Material;
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;

		public static Material defaultGraphicMaterial {
			get {
				if (_defaultGraphicMaterial == null) {
					_defaultGraphicMaterial = new Material (Shader.Find ("UI/Default")) { name = "Default UI Material" };
				}
				return _defaultGraphicMaterial;
			}
		}

		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

		public virtual Material material {
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set { m_Material = value; }
		}

		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer> (); } }

		public virtual void SetNativeSize ()
		{
		}

		protected void SetSize (float w, float h)
		{
			RectTransform rt = rectTransform;
			if (rt != null) {
				rt.anchorMax = rt.anchorMin;
				rt.sizeDelta = new Vector2 (w, h);
			}
		}
	}

	public partial class MaskableGraphic : Graphic
	{
	}

	public partial class Image : MaskableGraphic
	{
		static Material _defaultETC1GraphicMaterial;
		float _fillAmount = 1f;
		public Sprite sprite { get; set; }

		public static Material defaultETC1GraphicMaterial {
			get {
				if (_defaultETC1GraphicMaterial == null) {
					_defaultETC1GraphicMaterial = new Material (Shader.Find ("UI/DefaultETC1")) { name = "Default UI Material ETC1" };
				}
				return _defaultETC1GraphicMaterial;
			}
		}

		public float fillAmount {
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp01 (value); }
		}

		/// <summary>
		/// The sprite's rect size is used directly, as if pixelsPerUnit were 1; Unity's Image
		/// divides it by its pixelsPerUnit.
		/// </summary>
		public override void SetNativeSize ()
		{
			if (sprite != null) {
				SetSize (sprite.rect.width, sprite.rect.height);
			}
		}
	}

	public partial class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }

		/// <summary>
		/// Unity also scales by uvRect's width and height; this stub takes the full texture size.
		/// </summary>
		public override void SetNativeSize ()
		{
			if (texture != null) {
				SetSize (texture.width, texture.height);
			}
		}
	}

	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

	public partial class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }

		string[] lines { get { return Regex.Replace (text ?? "", "<[^>]*>", "").Split ('\n'); } }

		/// <summary>
		/// Width is the longest line's character count times Font.Advance, and height is one
		/// fontSize per line, after any &lt;...&gt; run is stripped; Unity measures with the font's
		/// glyphs and line spacing.
		/// </summary>
		public float preferredWidth {
			get {
				int w = 0;
				foreach (string l in lines) {
					w = Mathf.Max (w, l.Length * Font.Advance (fontSize));
				}
				return w;
			}
		}

		public float preferredHeight { get { return lines.Length * fontSize; } }
	}

	public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool dragging { get; private set; }
		Vector2 pointerStart, contentStart;

		public virtual void OnBeginDrag (PointerEventData eventData)
		{
			dragging = true;
			pointerStart = eventData.position;
			if (content != null) {
				contentStart = content.anchoredPosition;
			}
		}

		public virtual void OnDrag (PointerEventData eventData)
		{
			if (dragging && content != null) {
				content.anchoredPosition = contentStart + eventData.position - pointerStart;
			}
		}

		public virtual void OnEndDrag (PointerEventData eventData)
		{
			dragging = false;
		}
	}

	public partial class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }

		void LateUpdate ()
		{
			Text t = GetComponent<Text> ();
			RectTransform rt = transform as RectTransform;
			if (t == null || rt == null) {
				return;
			}
			Vector2 s = rt.sizeDelta;
			if (horizontalFit != FitMode.Unconstrained) {
				s.x = horizontalFit == FitMode.PreferredSize ? t.preferredWidth : 0;
			}
			if (verticalFit != FitMode.Unconstrained) {
				s.y = verticalFit == FitMode.PreferredSize ? t.preferredHeight : 0;
			}
			rt.sizeDelta = s;
		}
	}

	public partial class RectMask2D : UIBehaviour
	{
	}
}
