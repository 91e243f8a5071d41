/*
 * Drives the game's UI widgets through the scripted engine and checks what they do. Each test
 * starts or resets the Engine, builds a GameObject tree with RectTransforms, and attaches a
 * widget. It then feeds that tree pointer events, touches or frames through EventSystem, Input and
 * PlayerLoop, and asserts on the events raised and the state of the children. Widgets locate their
 * parts by child name, such as Label, Text, Placeholder, Fill Area/Fill and btn1, so the helpers
 * and tests must build exactly those names. The shared "Engine" collection makes xUnit run these
 * tests one after another, because they share static state such as Resources.root, Input.touches
 * and singletons.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Anima2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection ("Engine")]
public class UiControlsTests
{
	/// <summary>
	/// Creates a UI node with a RectTransform. SetParent is called with worldPositionStays false,
	/// so the child takes its default local position and scale under the parent instead of keeping
	/// a world position. A null parent leaves the node at the scene root.
	/// </summary>
	static GameObject Node (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name, typeof(RectTransform));
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		return go;
	}

	/// <summary>
	/// Adds one child holding a Text for each given name, and only then adds T. This way the
	/// labelled children already exist when T is attached and goes looking for them.
	/// </summary>
	static T Labelled<T> (GameObject go, params string[] children) where T : Component
	{
		foreach (string c in children) {
			Node (c, go.transform).AddComponent<Text> ();
		}
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// Sends down and up at the same point with no move in between, so this counts as a click and
	/// never as a drag.
	/// </summary>
	static void Click (GameObject go)
	{
		EventSystem.PointerDown (go, Vector2.zero);
		EventSystem.PointerUp (go, Vector2.zero);
	}

	/// <summary>
	/// Builds a Toggle whose checkmark is an Image child named "mark" and which belongs to the
	/// shared ToggleGroup. The checkbox wrapper is added last, after both the Toggle and its Label
	/// child exist.
	/// </summary>
	static DortaviaCheckBox Box (string name, ToggleGroup group)
	{
		GameObject go = Node (name);
		Toggle t = go.AddComponent<Toggle> ();
		t.graphic = Node ("mark", go.transform).AddComponent<Image> ();
		t.group = group;
		return Labelled<DortaviaCheckBox> (go, "Label");
	}

	/// <summary>
	/// A click ticks the box and sends its own onChange with data true, and the group reports the
	/// box as the event target. Setting b.selected from code unticks a through the ToggleGroup and
	/// hides a's mark, but raises no group event. Only the later click on b brings the group count
	/// to 2.
	/// </summary>
	[Fact]
	public void ClickTicksABoxAndTheGroupKeepsOneTickAndPassesTicksOn ()
	{
		Engine.Start ();
		GameObject g = Node ("group");
		ToggleGroup tg = g.AddComponent<ToggleGroup> ();
		DortaviaCheckGroup group = g.AddComponent<DortaviaCheckGroup> ();
		DortaviaCheckBox a = Box ("a", tg), b = Box ("b", tg);
		PlayerLoop.Frame ();
		List<object> boxEvents = new List<object> (), groupEvents = new List<object> ();
		a.addEventListener (DortaviaEventEnum.onChangeEvent, e => boxEvents.Add (e.data));
		group.addEventListener (DortaviaEventEnum.onChangeEvent, e => groupEvents.Add (e.target));
		// The label is set before the click, and the check on the Label child's Text below shows
		// it is written through to that child.
		a.label = "first";
		Click (a.gameObject);
		Assert.True (a.selected);
		Assert.Equal (new object[] { true }, boxEvents);
		Assert.Equal (new object[] { a }, groupEvents);
		Assert.Equal ("first", a.transform.Find ("Label").GetComponent<Text> ().text);
		b.selected = true;
		Assert.False (a.selected);
		Assert.False (a._checkBox.graphic.gameObject.activeSelf);
		Assert.Single (groupEvents);
		Click (b.gameObject);
		Assert.True (b.selected);
		Assert.Equal (2, groupEvents.Count);
	}

	/// <summary>
	/// setDataProviderLua splits "a|b|c" on the bar, and value starts at the first entry.
	/// selectedIndex counts from 1, so 3 selects "c". Setting 9 is past the three entries and
	/// leaves both the index and the value unchanged. Only the valid change raises onChange, which
	/// carries 3.
	/// </summary>
	[Fact]
	public void ComboBoxListsOptionsAndCountsItsSelectionFromOne ()
	{
		Engine.Fresh ();
		GameObject go = Node ("combo");
		Dropdown dd = go.AddComponent<Dropdown> ();
		DortaviaComboBox combo = Labelled<DortaviaComboBox> (go, "Label");
		// The caption Text is wired to the Label child after the combo exists; the combo is built
		// by Labelled before this line.
		dd.captionText = go.transform.Find ("Label").GetComponent<Text> ();
		List<object> got = new List<object> ();
		combo.addEventListener (DortaviaEventEnum.onChangeEvent, e => got.Add (e.data));
		combo.setDataProviderLua ("a|b|c");
		Assert.Equal ("a", combo.value);
		combo.selectedIndex = 3;
		combo.selectedIndex = 9;
		Assert.Equal (3, combo.selectedIndex);
		Assert.Equal ("c", combo.value);
		Assert.Equal (new object[] { 3 }, got);
	}

	/// <summary>
	/// Filtering by example. With emoji filtering on, "a", an emoji, a heart symbol, "b" and a
	/// control character become "ab", with one change event for the one assignment. With filtering
	/// off, the emoji survives but the control character is still dropped. With maxChar 3 and
	/// numbers only, "12a345" loses the letter and is cut to "123". Activating and then
	/// deactivating the field gives exactly one end event.
	/// </summary>
	[Fact]
	public void InputFiltersItsTextAndReportsChangesAndEndOfEditingAndSearchSendsIt ()
	{
		Engine.Start ();
		GameObject go = Node ("input");
		InputField field = go.AddComponent<InputField> ();
		DortaviaInput input = Labelled<DortaviaInput> (go, "Text", "Placeholder");
		int changes = 0, ends = 0;
		input.addEventListener (DortaviaEventEnum.onChangeEvent, e => changes++);
		input.addEventListener (DortaviaEventEnum.t_onEndEvent, e => ends++);
		input.text = "a😀\u2764b\u0001";
		Assert.Equal ("ab", input.text);
		Assert.Equal (1, changes);
		input.bFilterEmoji = false;
		input.text = "x😀\u0002";
		Assert.Equal ("x😀", input.text);
		input.maxChar = 3;
		input.isNumber ();
		input.text = "12a345";
		Assert.Equal ("123", input.text);
		// isPassword is expected to switch the underlying InputField to InputType.Password, and
		// defaultText is expected to fill the Placeholder child's Text.
		input.isPassword = true;
		input.readOnly = true;
		input.defaultText = "name";
		Assert.True (input.isPassword && input.readOnly && field.inputType == InputField.InputType.Password);
		Assert.Equal ("name", go.transform.Find ("Placeholder").GetComponent<Text> ().text);
		input.ActivateInputField ();
		input.DeactivateInputField ();
		Assert.Equal (1, ends);
		// The input is moved under a "search" node next to a DortaviaButton. forceInit makes the
		// search bind its parts now, and a button click then sends the current text "42" as
		// onClick data.
		GameObject s = Node ("search");
		go.transform.SetParent (s.transform);
		go.name = "input";
		DortaviaButton btn = Node ("button", s.transform).AddComponent<DortaviaButton> ();
		DortaviaSearch search = s.AddComponent<DortaviaSearch> ();
		search.forceInit ();
		search.text = "42";
		object sent = null;
		search.addEventListener (DortaviaEventEnum.onClickEvent, e => sent = e.data);
		PlayerLoop.Frame ();
		Click (btn.gameObject);
		Assert.Equal ("42", sent);
	}

	/// <summary>
	/// Builds a tab with children img1 and img2, each holding an Image and a DortaviaImage, before
	/// the tab component is added.
	/// </summary>
	static DortaviaToggleAssImage Tab (string name)
	{
		GameObject go = Node (name);
		foreach (string c in new[] { "img1", "img2" }) {
			GameObject img = Node (c, go.transform);
			img.AddComponent<Image> ();
			img.AddComponent<DortaviaImage> ();
		}
		return go.AddComponent<DortaviaToggleAssImage> ();
	}

	/// <summary>
	/// Setting selectedIndex 0 from code raises onChange 0. The first click on tab 2 raises 2, and
	/// the second click on the tab that is already selected raises nothing, so the list is {0, 2}.
	/// Afterwards only the selected tab shows btn1 and hides btn2; the other tabs show the reverse.
	/// </summary>
	[Fact]
	public void TabGroupSelectsTheClickedMemberAndSendsItsIndex ()
	{
		Engine.Start ();
		CompGroup tabs = new CompGroup ();
		DortaviaToggleAssImage[] tab = { Tab ("t0"), Tab ("t1"), Tab ("t2") };
		foreach (DortaviaToggleAssImage t in tab) {
			tabs.add (t);
		}
		List<object> got = new List<object> ();
		tabs.addEventListener (DortaviaEventEnum.onChangeEvent, e => got.Add (e.data));
		tabs.selectedIndex = 0;
		PlayerLoop.Frame ();
		Click (tab [2].gameObject);
		Click (tab [2].gameObject);
		Assert.Equal (new object[] { 0, 2 }, got);
		Assert.Equal (new[] { false, false, true }, System.Array.ConvertAll (tab, t => t.btn1.gameObject.activeSelf));
		Assert.Equal (new[] { true, true, false }, System.Array.ConvertAll (tab, t => t.btn2.gameObject.activeSelf));
	}

	/// <summary>
	/// forceInit binds the btn1 and btn2 children. A click on the visible button hides it, shows
	/// the other and flips toggle: after b1 is clicked toggle is false, and after b2 is clicked it
	/// is true again.
	/// </summary>
	[Fact]
	public void ToggleButtonClicksSwapItsTwoButtons ()
	{
		Engine.Start ();
		GameObject go = Node ("toggle");
		DortaviaButton b1 = Node ("btn1", go.transform).AddComponent<DortaviaButton> ();
		DortaviaButton b2 = Node ("btn2", go.transform).AddComponent<DortaviaButton> ();
		DortaviaToggleButton toggle = go.AddComponent<DortaviaToggleButton> ();
		toggle.forceInit ();
		PlayerLoop.Frame ();
		Click (b1.gameObject);
		Assert.True (!toggle.toggle && !b1.gameObject.activeSelf && b2.gameObject.activeSelf);
		Click (b2.gameObject);
		Assert.True (toggle.toggle && b1.gameObject.activeSelf && !b2.gameObject.activeSelf);
	}

	/// <summary>
	/// Sets maxValue to 2 and value to 0.2; the first onChange carries 0.2. fillAmount is set on
	/// its own and stays at 0.5 through the tween. tweenToVal(0.8, 0.5) is near the middle after 8
	/// frames and at 0.8 after 18. The counts fit a tween that finishes on its fifteenth frame: 14
	/// progress events and then one complete.
	/// </summary>
	[Fact]
	public void ProgressBarTweensToItsValueFrameByFrame ()
	{
		Engine.Start ();
		GameObject go = Node ("bar");
		go.AddComponent<Slider> ();
		Node ("Fill", Node ("Fill Area", go.transform).transform).AddComponent<Image> ();
		DortaviaProgressBar bar = go.AddComponent<DortaviaProgressBar> ();
		List<object> changes = new List<object> ();
		int progress = 0, done = 0;
		bar.addEventListener (DortaviaEventEnum.onChangeEvent, e => changes.Add (e.data));
		bar.addEventListener (DortaviaEventEnum.onProgressEvent, e => progress++);
		bar.addEventListener (DortaviaEventEnum.onCompleteEvent, e => done++);
		bar.maxValue = 2;
		bar.value = 0.2f;
		bar.fillAmount = 0.5f;
		bar.tweenToVal (0.8f, 0.5f);
		PlayerLoop.Run (8);
		Assert.InRange (bar.value, 0.4f, 0.6f);
		PlayerLoop.Run (10);
		Assert.Equal (0.8f, bar.value, 4);
		Assert.Equal (new[] { 14, 1 }, new[] { progress, done });
		Assert.Equal (0.2f, changes [0]);
		Assert.Equal (0.5f, bar.fillAmount);
		// A bare DortaviaTweenBarValue of 0.5 seconds from x 0.2 to x 0.5 moves 0.3 / 15 = 0.02 in
		// one frame, giving 0.22. That is the same per-frame step as the 15-frame tween above.
		DortaviaTweenBarValue tw = new DortaviaTweenBarValue (go, 0.5f);
		tw.fromPos = new Vector3 (0.2f, 0, 0);
		tw.toPos = new Vector3 (0.5f, 0, 0);
		tw.play ();
		PlayerLoop.Frame ();
		Assert.Equal (0.22f, bar.value, 4);
	}

	/// <summary>
	/// Writes empty run0..run2 and walk0 PNG files under the fresh root and points Resources.root
	/// there. In both places totalImage is set before source.
	/// </summary>
	[Fact]
	public void FrameAnimationLoopsItsFramesFromResources ()
	{
		string root = Engine.Fresh ();
		Resources.root = root;
		Directory.CreateDirectory (Path.Combine (root, "fx"));
		foreach (string f in new[] { "run0", "run1", "run2", "walk0" }) {
			File.WriteAllBytes (Path.Combine (root, "fx", f + ".png"), new byte[0]);
		}
		GameObject go = Node ("frames");
		RawImage raw = go.AddComponent<RawImage> ();
		DortaviaImageFrame frames = go.AddComponent<DortaviaImageFrame> ();
		frames.totalImage = 3;
		frames.source = "fx/run";
		// The first frame is already shown when source is set. Each later frame advances by one
		// and wraps after run2, so five samples read run0, run1, run2, run0, run1.
		List<string> shown = new List<string> { raw.texture.name };
		for (int i = 0; i < 4; i++) {
			PlayerLoop.Frame ();
			shown.Add (raw.texture.name);
		}
		Assert.Equal (new[] { "run0", "run1", "run2", "run0", "run1" }, shown);
		// Switching to a one-frame source shows walk0 at once, with no frame needing to run.
		frames.totalImage = 1;
		frames.source = "fx/walk";
		Assert.Equal ("walk0", raw.texture.name);
	}

	/// <summary>
	/// Builds the plain body that ImageDESManager is expected to decode: width and height as two
	/// little-endian Int32 values from BinaryWriter, followed by the PNG bytes of a w×h texture.
	/// </summary>
	public static byte[] ImBody (int w, int h)
	{
		MemoryStream ms = new MemoryStream ();
		BinaryWriter bw = new BinaryWriter (ms);
		bw.Write (w);
		bw.Write (h);
		bw.Write (new Texture2D (w, h).EncodeToPNG ());
		return ms.ToArray ();
	}

	/// <summary>
	/// Encrypts the body with .NET DES using the manager's own key and IV constants as UTF-8 bytes,
	/// with the default CBC mode and PKCS7 padding. The target folder is created first.
	/// </summary>
	public static void WriteIm (string file, byte[] plain)
	{
		Directory.CreateDirectory (Path.GetDirectoryName (file));
		using (ICryptoTransform enc = DES.Create ().CreateEncryptor (Encoding.UTF8.GetBytes (ImageDESManager.DES_KEY), Encoding.UTF8.GetBytes (ImageDESManager.DES_IV))) {
			File.WriteAllBytes (file, enc.TransformFinalBlock (plain, 0, plain.Length));
		}
	}

	/// <summary>
	/// a.im is a correctly encrypted 4×2 image, while b.im is three raw bytes that cannot be
	/// decrypted. Both callbacks arrive within three frames. The bad file's null comes first even
	/// though it was requested second, followed by the 4×2 texture.
	/// </summary>
	[Fact]
	public void EncryptedImageDecodesToATextureAndABadFileGivesNull ()
	{
		string root = Engine.Fresh ();
		new GameObject ("des").AddComponent<ImageDESManager> ();
		WriteIm (Path.Combine (root, "a.im"), ImBody (4, 2));
		File.WriteAllBytes (Path.Combine (root, "b.im"), new byte[] { 1, 2, 3 });
		List<Texture2D> got = new List<Texture2D> ();
		Singleton<ImageDESManager>.Instance.loadImg ("file://" + Path.Combine (root, "a.im"), got.Add);
		Singleton<ImageDESManager>.Instance.loadImg ("file://" + Path.Combine (root, "b.im"), got.Add);
		PlayerLoop.Run (3);
		Assert.Equal (2, got.Count);
		Assert.Null (got [0]);
		Assert.Equal (new[] { 4, 2 }, new[] { got [1].width, got [1].height });
	}

	/// <summary>
	/// Builds a ScrollRect whose viewport is its own 300×300 RectTransform. The content is anchored
	/// and pivoted at the top-left corner at position zero, so content y equals the distance
	/// scrolled down from the top.
	/// </summary>
	static ScrollRect List (out RectTransform content)
	{
		GameObject go = Node ("list");
		ScrollRect sr = go.AddComponent<ScrollRect> ();
		sr.viewport = go.GetComponent<RectTransform> ();
		sr.viewport.sizeDelta = new Vector2 (300, 300);
		content = Node ("content", go.transform).GetComponent<RectTransform> ();
		content.anchorMin = content.anchorMax = content.pivot = new Vector2 (0, 1);
		content.anchoredPosition = Vector2.zero;
		sr.content = content;
		return sr;
	}

	/// <summary>
	/// The content is 1000 tall in a 300 viewport, leaving 700 to scroll. With 2 columns of
	/// 100-high rows, index 9 falls in the fifth row, spanning 400 to 500. Its bottom is brought to
	/// the viewport bottom with 500 - 300 = 200, which gives normalized 1 - 200/700. Index 1 is in
	/// the first row, above the view, so the list scrolls back to the top (1).
	/// </summary>
	[Fact]
	public void ScrollSelectionBringsTheItemIntoViewAndPlainSelectionOnlySelects ()
	{
		Engine.Fresh ();
		RectTransform content;
		ScrollRect sr = List (out content);
		sr.horizontal = false;
		content.sizeDelta = new Vector2 (300, 1000);
		DortaviaScrollContainerBase list = sr.gameObject.AddComponent<DortaviaScrollContainerBase> ();
		list.viewportCol = 2;
		list.itemHeight = 100;
		List<object> got = new List<object> ();
		list.addEventListener (DortaviaEventEnum.onChangeEvent, e => got.Add (e.data));
		list.selectedIndex = 9;
		Assert.Equal (1 - 200f / 700, sr.verticalNormalizedPosition, 4);
		Assert.Equal (1 - 200f / 700, list.targetPos, 4);
		Assert.Equal (200f, content.anchoredPosition.y, 3);
		list.selectedIndex = 1;
		Assert.Equal (1f, sr.verticalNormalizedPosition, 4);
		// A plain container on a fresh list raises onChange 4 but never scrolls. Note that content
		// now refers to this second list.
		DortaviaContainerComponent plain = List (out content).gameObject.AddComponent<DortaviaContainerComponent> ();
		plain.addEventListener (DortaviaEventEnum.onChangeEvent, e => got.Add (e.data));
		plain.selectedIndex = 4;
		Assert.Equal (new object[] { 9, 1, 4 }, got);
		Assert.Equal (Vector2.zero, content.anchoredPosition);
	}

	/// <summary>
	/// Runs once with a stock ScrollRect and once with DortaviaScrollRect. A drag started on the
	/// label, and one started on the item, each move the content by 40, which is the pointer travel
	/// after the first move (50 - 10). onDragStart reaches the label only for its own drag, and
	/// neither drag leaves the scroll rect dragging.
	/// </summary>
	[Fact]
	public void DragOnAListItemMovesTheListAsFarAsThePointer ()
	{
		Engine.Start ();
		foreach (bool own in new[] { false, true }) {
			GameObject list = Node ("list");
			RectTransform content = Node ("content", list.transform).GetComponent<RectTransform> ();
			ScrollRect sr = own ? list.AddComponent<DortaviaScrollRect> () : list.AddComponent<ScrollRect> ();
			sr.content = content;
			GameObject item = Node ("item", content);
			item.AddComponent<DortaviaItemRender> ().addDragView ();
			DortaviaComponent label = Node ("label", item.transform).AddComponent<DortaviaComponent> ();
			label.addDragView ();
			int started = 0;
			label.addEventListener (DortaviaEventEnum.onDragStart, e => started++);
			foreach (GameObject go in new[] { label.gameObject, item }) {
				Vector2 from = content.anchoredPosition;
				EventSystem.PointerDown (go, Vector2.zero);
				EventSystem.PointerMove (go, new Vector2 (0, 10));
				EventSystem.PointerMove (go, new Vector2 (0, 50));
				EventSystem.PointerUp (go, new Vector2 (0, 50));
				Assert.Equal (from + new Vector2 (0, 40), content.anchoredPosition);
			}
			Assert.Equal (1, started);
			Assert.False (sr.dragging);
		}
	}

	/// <summary>
	/// Joystick drags turn into app events picked up with Engine.Listen. The first drag event
	/// carries the knob's localPosition (5, 6, 0) as data2, and the end event carries the
	/// PointerEventData itself.
	/// </summary>
	[Fact]
	public void JoystickDragsBecomeAppEvents ()
	{
		Engine.Start ();
		FixedJoystickHandler stick = Node ("stick").AddComponent<FixedJoystickHandler> ();
		stick.content = Node ("knob", stick.transform).transform;
		stick.content.localPosition = new Vector3 (5, 6, 0);
		List<DortaviaEvent> begin = Engine.Listen (DortaviaEventEnum.Joystick_OnBeginDrag);
		List<DortaviaEvent> drag = Engine.Listen (DortaviaEventEnum.Joystick_OnDrag);
		List<DortaviaEvent> end = Engine.Listen (DortaviaEventEnum.Joystick_OnEndDrag);
		EventSystem.PointerDown (stick.gameObject, Vector2.zero);
		EventSystem.PointerMove (stick.gameObject, new Vector2 (40, 0));
		EventSystem.PointerUp (stick.gameObject, new Vector2 (40, 0));
		Assert.Single (begin);
		Assert.Equal (new Vector3 (5, 6, 0), (Vector3)drag [0].data2);
		Assert.IsType<PointerEventData> (end [0].data);
	}

	/// <summary>
	/// The vertex counts fit 8 per side plus 8: 4 sides give 40, 6 give 56 and 3 give 32. For the
	/// 3-side call only the first three of the six values fit that count. One corner dot Image is
	/// made per side. Because the sprite has an alpha-split texture, the dots use the ETC1
	/// material. A 0.5 value on the first axis puts its dot at (0, 50).
	/// </summary>
	[Fact]
	public void RadarBuildsItsPolygonOutlineAndCornerDots ()
	{
		Engine.Start ();
		UIRadar radar = Node ("radar").AddComponent<UIRadar> ();
		radar.rectTransform.sizeDelta = new Vector2 (200, 200);
		radar.dotSprite = Sprite.Create (new Texture2D (2, 2), new Rect (0, 0, 2, 2), Vector2.zero);
		radar.dotSprite.associatedAlphaSplitTexture = new Texture2D (2, 2);
		radar.DrawPolygon (4, new float[] { 1, 0.5f, 1, 0.5f });
		PlayerLoop.Frame ();
		Assert.Equal (40, radar.mesh.currentVertCount);
		UIVertex v = new UIVertex ();
		radar.mesh.PopulateUIVertex (ref v, 5);
		Assert.True ((v.position - new Vector3 (45, 0, 0)).magnitude < 0.01f);
		radar.mesh.PopulateUIVertex (ref v, 29);
		Assert.Equal ((Color32)Color.black, v.color);
		Assert.Equal (4, radar.GetComponentsInChildren<Image> ().Length);
		Image dot = radar.GetComponentsInChildren<Image> () [0];
		Assert.Same (Image.defaultETC1GraphicMaterial, dot.material);
		radar.DrawPolygon (4, new float[] { 0.5f, 1, 1, 1 });
		PlayerLoop.Frame ();
		Assert.True ((dot.rectTransform.anchoredPosition - new Vector2 (0, 50)).magnitude < 0.01f);
		radar.DrawPolygon (6, 1, 1, 1, 1, 1, 0.2f);
		PlayerLoop.Frame ();
		Assert.Equal (56, radar.mesh.currentVertCount);
		radar.DrawPolygon (3, 1, 1, 1, 0, 0, 0);
		PlayerLoop.Frame ();
		Assert.Equal (32, radar.mesh.currentVertCount);
	}

	/// <summary>
	/// setFace stores a path, and getFacePath splits it at the last "/" and the last ".". That
	/// gives the atlas path, the atlas name after the slash, and the frame name. An unknown key
	/// falls back to frame "f1-1".
	/// </summary>
	[Fact]
	public void ChatFacesMapKeysToAtlasAndFrame ()
	{
		ChatFaceManager.setFace ("smile", "atlas2/face/happy.f2-3");
		ChatFaceData face = ChatFaceManager.getFacePath ("smile");
		Assert.Equal (new[] { "atlas2/face/happy", "happy", "f2-3" }, new[] { face.faceAtlasPath, face.faceAtlasName, face.faceName });
		Assert.Equal ("f1-1", ChatFaceManager.getFacePath ("unknown").faceName);
	}

	/// <summary>
	/// Two touches, held each frame from Input.touches, that move apart zoom in. After 30 frames
	/// the scale sits at 1.5 or within one 1.035 step above it. Touches that move together zoom out
	/// until the 700-wide content is between 640 and 670 wide, which is about the 640 view. x and y
	/// scale stay equal.
	/// </summary>
	[Fact]
	public void PinchZoomsTheContentWithinItsLimits ()
	{
		Engine.Fresh ();
		GameObject go = Node ("crop");
		go.GetComponent<RectTransform> ().sizeDelta = new Vector2 (640, 640);
		override_ScrollRect sr = go.AddComponent<override_ScrollRect> ();
		sr.content = Node ("photo", go.transform).GetComponent<RectTransform> ();
		sr.content.sizeDelta = new Vector2 (700, 700);
		sr.setScaleParameter (0.5f);
		Input.touches.Add (new Touch { phase = TouchPhase.Moved, position = new Vector2 (100, 300), deltaPosition = new Vector2 (-5, 0) });
		Input.touches.Add (new Touch { phase = TouchPhase.Moved, position = new Vector2 (500, 300), deltaPosition = new Vector2 (5, 0) });
		PlayerLoop.Run (30);
		Assert.InRange (sr.content.localScale.x, 1.5f, 1.5f * 1.035f);
		Input.touches [0] = new Touch { phase = TouchPhase.Moved, position = new Vector2 (100, 300), deltaPosition = new Vector2 (5, 0) };
		Input.touches [1] = new Touch { phase = TouchPhase.Moved, position = new Vector2 (500, 300), deltaPosition = new Vector2 (-5, 0) };
		PlayerLoop.Run (60);
		Assert.InRange (sr.content.localScale.x * 700, 640f, 670f);
		Assert.Equal (sr.content.localScale.x, sr.content.localScale.y);
	}

	/// <summary>
	/// The fingers are at 300 and 500, so their midpoint is (400, 400). under() maps that screen
	/// point into content-rect coordinates measured from the rect's lower-left corner. After one
	/// 1.035 zoom step, the content point under the midpoint has moved less than 0.1.
	/// </summary>
	[Fact]
	public void PinchZoomKeepsThePointBetweenTheFingersInPlace ()
	{
		Engine.Fresh ();
		GameObject go = Node ("crop");
		RectTransform view = go.GetComponent<RectTransform> ();
		view.pivot = Vector2.zero;
		view.sizeDelta = new Vector2 (Screen.width, Screen.height);
		override_ScrollRect sr = go.AddComponent<override_ScrollRect> ();
		RectTransform c = sr.content = Node ("photo", go.transform).GetComponent<RectTransform> ();
		c.anchorMin = c.anchorMax = c.pivot = new Vector2 (0, 1);
		c.sizeDelta = new Vector2 (2000, 1500);
		c.anchoredPosition = Vector2.zero;
		Input.touches.Add (new Touch { phase = TouchPhase.Moved, position = new Vector2 (300, 400), deltaPosition = new Vector2 (-5, 0) });
		Input.touches.Add (new Touch { phase = TouchPhase.Moved, position = new Vector2 (500, 400), deltaPosition = new Vector2 (5, 0) });
		System.Func<Vector2> under = () => {
			Vector3 p = c.InverseTransformPoint (new Vector3 (400, 400, 0));
			return new Vector2 (p.x - c.rect.x, p.y - c.rect.y);
		};
		Vector2 before = under ();
		PlayerLoop.Frame ();
		Assert.Equal (1.035f, c.localScale.x, 4);
		Assert.True ((under () - before).magnitude < 0.1f);
	}

	/// <summary>
	/// Disabling and re-enabling the crop tool keeps tailor.Instance on the same object. Init then
	/// still loads the 640×800 photo into res.
	/// </summary>
	[Fact]
	public void AvatarCropWorksAgainAfterADisableAndEnable ()
	{
		Engine.Start ();
		string photo = Path.Combine (Directory.CreateDirectory (Application.persistentDataPath).FullName, "photo.png");
		File.WriteAllBytes (photo, new Texture2D (640, 800).EncodeToPNG ());
		tailor t = Node ("tailor").AddComponent<tailor> ();
		t.res = Node ("res").AddComponent<RawImage> ();
		t.btn1 = Node ("btn").AddComponent<DortaviaButton> ();
		t.objLoading = new GameObject ("loading");
		PlayerLoop.Frame ();
		t.enabled = false;
		t.enabled = true;
		Assert.Same (t, tailor.Instance);
		t.Init (photo);
		Assert.Equal (800, t.res.texture.height);
	}

	[Fact]
	public void SpriteMaskWritesItsMaskRectInClipSpace ()
	{
		// Boots the engine with a minimal config so that a "UI Root" exists, and then stops it.
		Engine.Boot (Engine.Fresh (), "{\"app_version\":\"1.0.0\"}").Stop ();
		RectTransform mask = Node ("mask", GameObject.Find ("UI Root").transform).GetComponent<RectTransform> ();
		mask.sizeDelta = new Vector2 (640, 360);
		GameObject sprite = new GameObject ("sprite");
		Material mat = new Material ((Shader)null);
		sprite.AddComponent<SpriteMeshInstance> ().sharedMaterial = mat;
		sprite.AddComponent<SpriteMeshMask> ().maskTransform = mask;
		// The 640×360 mask centred on the root writes (-0.5, -0.5, 0.5, 0.5). Moving it 320 along
		// x, half its width, shifts the x range by 0.5 to (0, 1) after one frame.
		Vector4 v = mat.GetVector ("_ClipRectMask");
		Assert.Equal (new[] { -0.5f, -0.5f, 0.5f, 0.5f }, new[] { v.x, v.y, v.z, v.w });
		mask.localPosition = new Vector3 (320, 0, 0);
		PlayerLoop.Frame ();
		v = mat.GetVector ("_ClipRectMask");
		Assert.Equal (new[] { 0f, -0.5f, 1f, 0.5f }, new[] { v.x, v.y, v.z, v.w });
	}

	/// <summary>
	/// Two inactive DortaviaMotion children act as a pool. Each showClick activates the first
	/// inactive one at depth 30000 at the mouse position in UI space, so a second tap uses fx1
	/// while fx0 is still showing. hideAll deactivates both.
	/// </summary>
	[Fact]
	public void TapEffectPlaysAnIdleMotionAtThePointer ()
	{
		Engine.Start ();
		GameObject go = Node ("clickUI");
		go.AddComponent<DortaviaPanel> ();
		DortaviaMotion[] fx = new DortaviaMotion[2];
		for (int i = 0; i < 2; i++) {
			fx [i] = Node ("fx" + i, go.transform).AddComponent<DortaviaMotion> ();
			fx [i].gameObject.SetActive (false);
		}
		go.AddComponent<DortaviaClickUI> ();
		DortaviaClickUI.instance.startLoad ();
		Input.mousePosition = new Vector3 (200, 100, 0);
		DortaviaClickUI.instance.showClick ();
		Assert.True (fx [0].gameObject.activeSelf && !fx [1].gameObject.activeSelf);
		Assert.Equal (30000, fx [0].depth);
		Assert.Equal (DortaviaCameraUtils.getMousePosInUI (), fx [0].transform.position);
		DortaviaClickUI.instance.showClick ();
		Assert.True (fx [1].gameObject.activeSelf);
		DortaviaClickUI.instance.hideAll ();
		Assert.False (fx [0].gameObject.activeSelf || fx [1].gameObject.activeSelf);
	}

	/// <summary>
	/// The UI root is the 1280×720 design size. An empty shotRect yields the full 1280×720 texture.
	/// A 100×50 rect yields a 100×50 crop. Each shot sends one getScreenShotBackEvent within two
	/// frames. The listener registered under "test_width" reads the texture width while the event
	/// is sent, and records 1280 and then 100.
	/// </summary>
	[Fact]
	public void ScreenshotGivesADesignSizeTextureThenItsCropAndSavesAJpg ()
	{
		Engine.Start ();
		GameObject ui = Node ("UI Root");
		ui.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1280, 720);
		ui.AddComponent<DortaviaUIRoot> ().screenLeftWidth = 40;
		List<DortaviaEvent> back = Engine.Listen (DortaviaEventEnum.getScreenShotBackEvent);
		ScreenShotTools shots = ScreenShotTools.Instance ();
		List<int> widths = new List<int> ();
		DortaviaCore.game.listenerAppEvent (DortaviaEventEnum.getScreenShotBackEvent, e => widths.Add (shots.getSpecialScreenTex ().width), "test_width");
		shots.shotRect = new Rect ();
		shots.genScreenTex ();
		PlayerLoop.Run (2);
		Texture2D tex = shots.getSpecialScreenTex ();
		Assert.Equal (new[] { 1, 1280, 720 }, new[] { back.Count, tex.width, tex.height });
		Assert.True (RenderTexture.GetTemporary (1280, 720) != null);
		shots.shotRect = new Rect (10, 10, 100, 50);
		shots.genScreenTex ();
		PlayerLoop.Run (2);
		tex = shots.getSpecialScreenTex ();
		Assert.Equal (new[] { 2, 100, 50 }, new[] { back.Count, tex.width, tex.height });
		Assert.Equal (new[] { 1280, 100 }, widths);
		string file = Path.Combine (Application.persistentDataPath, "shot.jpg");
		Directory.CreateDirectory (Application.persistentDataPath);
		// Saves at quality 80. The file must begin with the JPEG start marker FF D8.
		shots.saveScreenTexFile (file, 80);
		byte[] jpg = File.ReadAllBytes (file);
		Assert.True (jpg [0] == 0xFF && jpg [1] == 0xD8);
	}

	/// <summary>
	/// Twelve images are queued, then image 0 is queued again and image 5 is removed. Re-queuing
	/// moves 0 to the back, so the first frame loads 1-4 and 6-11, which is ten images. The next
	/// frame loads 0, and the removed image 5 never gets a URL.
	/// </summary>
	[Fact]
	public void ImageQueueLoadsAtMostTenImagesAFrame ()
	{
		Engine.Start ();
		List<DortaviaImage> imgs = new List<DortaviaImage> ();
		for (int i = 0; i < 12; i++) {
			DortaviaImage img = Node ("img" + i).AddComponent<DortaviaImage> ();
			img.loader = new DortaviaLoader ();
			img.resData = new ResTempData { url = "queued/" + i };
			imgs.Add (img);
			ImageLoadQueue.addImage (img);
		}
		ImageLoadQueue.addImage (imgs [0]);
		ImageLoadQueue.removeImage (imgs [5]);
		PlayerLoop.Frame ();
		List<string> urls = imgs.ConvertAll (img => img.loader.url);
		Assert.Equal (10, urls.FindAll (u => u != "").Count);
		Assert.Equal (new[] { "", "", "queued/11" }, new[] { urls [0], urls [5], urls [11] });
		PlayerLoop.Frame ();
		Assert.Equal ("queued/0", imgs [0].loader.url);
		Assert.Equal ("", imgs [5].loader.url);
	}
}
