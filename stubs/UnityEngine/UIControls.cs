// Stand-in for the Unity engine's UI controls (Toggle, ToggleGroup, Slider, Dropdown, InputField), Graphic mesh population (VertexHelper, UIVertex) and Animator: plain state and Unity's value and event rules; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		public List<int> playedStates = new List<int> ();

		/// <summary>
		/// Nothing is played: the hash is only appended to playedStates, a list Unity's Animator
		/// does not have, and layer and normalizedTime are ignored.
		/// </summary>
		public void Play (int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			playedStates.Add (stateNameHash);
		}
	}
}

namespace UnityEngine
{
	public partial class Transform
	{
		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS (localPosition, localRotation, localScale);
				return parent == null ? local : parent.localToWorldMatrix * local;
			}
		}
	}

	public partial class SpriteRenderer : Renderer
	{
	}

	public partial class Canvas
	{
		public Camera worldCamera { get; set; }
	}

	// An orthographic camera of one unit a pixel, as ViewportToWorldPoint has it.
	public partial class Camera
	{
		public Matrix4x4 projectionMatrix {
			get { return Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (2f / Screen.width, 2f / Screen.height, -0.001f)); }
		}

		public Matrix4x4 worldToCameraMatrix {
			get {
				Matrix4x4 flip = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1, 1, -1));
				return flip * Matrix4x4.TRS (Vector3.zero, Quaternion.Inverse (transform.rotation), Vector3.one) * Matrix4x4.TRS (-transform.position, Quaternion.identity, Vector3.one);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public partial class UIBehaviour
	{
		protected virtual void Start ()
		{
		}

		protected virtual void OnDestroy ()
		{
		}
	}
}

namespace UnityEngine.UI
{
	public partial class Graphic
	{
		bool verticesDirty = true;
		public VertexHelper mesh = new VertexHelper ();

		public virtual void SetVerticesDirty ()
		{
			verticesDirty = true;
		}

		/// <summary>
		/// Unity's base OnPopulateMesh fills one quad over the rect in the graphic's colour, but
		/// here it only clears the helper. Rebuilds run from LateUpdate here rather than from
		/// Unity's canvas update pass.
		/// </summary>
		protected virtual void OnPopulateMesh (VertexHelper vh)
		{
			vh.Clear ();
		}

		void LateUpdate ()
		{
			if (verticesDirty) {
				verticesDirty = false;
				OnPopulateMesh (mesh);
			}
		}
	}

	public partial struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
		public static UIVertex simpleVert { get { return new UIVertex { color = Color.white }; } }
	}

	public partial class VertexHelper
	{
		List<UIVertex> verts = new List<UIVertex> ();
		List<int> indices = new List<int> ();
		public int currentVertCount { get { return verts.Count; } }
		public int currentIndexCount { get { return indices.Count; } }

		public void Clear ()
		{
			verts.Clear ();
			indices.Clear ();
		}

		public void PopulateUIVertex (ref UIVertex vertex, int i)
		{
			vertex = verts [i];
		}

		public void AddUIVertexQuad (UIVertex[] verts)
		{
			int n = this.verts.Count;
			this.verts.AddRange (verts);
			indices.AddRange (new int[] { n, n + 1, n + 2, n + 2, n + 3, n });
		}
	}

	public partial class ScrollRect
	{
		public bool horizontal = true;
		public bool vertical = true;
		public RectTransform viewport;

		Vector2 scrollRange {
			get {
				Rect view = (viewport != null ? viewport : (RectTransform)transform).rect;
				return new Vector2 (content.rect.width - view.width, content.rect.height - view.height);
			}
		}

		public float horizontalNormalizedPosition {
			get { return scrollRange.x <= 0 ? 0 : -content.anchoredPosition.x / scrollRange.x; }
			set { content.anchoredPosition = new Vector2 (-value * Mathf.Max (0, scrollRange.x), content.anchoredPosition.y); }
		}

		public float verticalNormalizedPosition {
			get { return scrollRange.y <= 0 ? 1 : 1 - content.anchoredPosition.y / scrollRange.y; }
			set { content.anchoredPosition = new Vector2 (content.anchoredPosition.x, (1 - value) * Mathf.Max (0, scrollRange.y)); }
		}
	}

	public partial class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public partial class Toggle : Selectable, IPointerClickHandler
	{
		bool m_IsOn;
		ToggleGroup m_Group;
		public Graphic graphic;

		public ToggleGroup group {
			get { return m_Group; }
			set {
				if (m_Group != null) {
					m_Group.toggles.Remove (this);
				}
				m_Group = value;
				if (value != null) {
					value.toggles.Add (this);
					if (m_IsOn) {
						value.NotifyToggleOn (this);
					}
				}
			}
		}

		/// <summary>
		/// Unlike Unity's Toggle, this stub raises no onValueChanged, and it sets the graphic's
		/// alpha at once where Unity fades it under the default toggle transition.
		/// </summary>
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) {
					return;
				}
				m_IsOn = value;
				if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled && (m_IsOn || !m_Group.AnyTogglesOn () && !m_Group.allowSwitchOff)) {
					m_IsOn = true;
					m_Group.NotifyToggleOn (this);
				}
				if (graphic != null && graphic.canvasRenderer != null) {
					graphic.canvasRenderer.SetAlpha (m_IsOn ? 1f : 0f);
				}
			}
		}

		public void OnPointerClick (PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) {
				isOn = !isOn;
			}
		}
	}

	public partial class ToggleGroup : UIBehaviour
	{
		internal List<Toggle> toggles = new List<Toggle> ();
		public bool allowSwitchOff { get; set; }

		internal void NotifyToggleOn (Toggle toggle)
		{
			foreach (Toggle t in toggles.ToArray ()) {
				if (t != toggle) {
					t.isOn = false;
				}
			}
		}

		public bool AnyTogglesOn ()
		{
			return toggles.Exists (t => t.isOn);
		}
	}

	public partial class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value;
		public SliderEvent onValueChanged = new SliderEvent ();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;

		public float value {
			get { return m_Value; }
			set {
				float v = Mathf.Clamp (value, minValue, maxValue);
				if (m_Value != v) {
					m_Value = v;
					onValueChanged.Invoke (v);
				}
			}
		}
	}

	public partial class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
			public OptionData (string text) { this.text = text; }
		}

		public class DropdownEvent : UnityEvent<int> { }

		int m_Value;
		public Text captionText;
		public List<OptionData> options = new List<OptionData> ();
		public DropdownEvent onValueChanged = new DropdownEvent ();

		public int value {
			get { return m_Value; }
			set {
				if (value == m_Value || options.Count == 0) {
					return;
				}
				m_Value = Mathf.Clamp (value, 0, options.Count - 1);
				RefreshShownValue ();
				onValueChanged.Invoke (m_Value);
			}
		}

		public void RefreshShownValue ()
		{
			if (captionText != null) {
				captionText.text = options.Count > 0 ? options [Mathf.Clamp (m_Value, 0, options.Count - 1)].text : "";
			}
		}

		public void ClearOptions ()
		{
			options.Clear ();
			m_Value = 0;
			RefreshShownValue ();
		}

		public void AddOptions (List<string> list)
		{
			foreach (string s in list) {
				options.Add (new OptionData (s));
			}
			RefreshShownValue ();
		}
	}

	public partial class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum InputType { Standard, AutoCorrect, Password }

		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }

		string m_Text = "";
		public OnChangeEvent onValueChanged = new OnChangeEvent ();
		public SubmitEvent onEndEdit = new SubmitEvent ();
		public bool readOnly { get; set; }
		public ContentType contentType { get; set; }
		public InputType inputType { get; set; }
		public int characterLimit { get; set; }
		public bool shouldHideMobileInput { get; set; }
		public bool isFocused { get; private set; }

		/// <summary>
		/// Only IntegerNumber filters characters here; Unity's InputField also validates types such
		/// as DecimalNumber, Alphanumeric, Name and Pin.
		/// </summary>
		public string text {
			get { return m_Text; }
			set {
				string v = "";
				foreach (char c in value ?? "") {
					if (characterLimit > 0 && v.Length >= characterLimit) {
						break;
					}
					if (contentType != ContentType.IntegerNumber || char.IsDigit (c) || c == '-' && v.Length == 0) {
						v += c;
					}
				}
				if (v != m_Text) {
					m_Text = v;
					onValueChanged.Invoke (v);
				}
			}
		}

		public void ActivateInputField ()
		{
			isFocused = true;
		}

		public void DeactivateInputField ()
		{
			if (isFocused) {
				isFocused = false;
				onEndEdit.Invoke (m_Text);
			}
		}
	}
}
