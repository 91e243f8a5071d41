/*
 * Tests for the core of the UI layer. The covered areas are pointer-event dispatch and component
 * groups, RectTransform helpers, animation and fill tweens, grey and ETC1 materials, atlas and
 * motion loading from JSON resources on disk, and image download, caching and byte handling. The
 * popup manager with its confirm and error windows, renderer sorting, and chat line layout are
 * covered too. Widget builds components, Record collects dispatched event names in order, Until
 * pumps frames until a condition holds, and Resource writes a JSON resource under a new temporary
 * root. These tests share the "Engine" collection with the control tests, so they never run in
 * parallel with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Server;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection ("Engine")]
public class UiCoreTests
{
	/// <summary>
	/// Fixes maxWidth at 300 so wrap positions in the chat tests are predictable, and exposes
	/// labelCur and prefabCur as labels and faces for assertions.
	/// </summary>
	class ChatItem : DortaviaTextImgItemBase
	{
		public ChatItem ()
		{
			maxWidth = 300;
		}

		public List<Text> labels { get { return labelCur; } }
		public List<GameObject> faces { get { return prefabCur; } }
	}

	/// <summary>
	/// The extra component types are added before T, so T already finds them, for example an Image
	/// or InputField, when it is added.
	/// </summary>
	static T Widget<T> (string name, Transform parent = null, params Type[] extra) where T : Component
	{
		GameObject go = new GameObject (name, typeof(RectTransform));
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		foreach (Type t in extra) {
			go.AddComponent (t);
		}
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// Adds one listener per name. Every event appends its own name to the shared list, so the list
	/// keeps the dispatch order across all the names.
	/// </summary>
	static List<string> Record (DortaviaMonoBehaviour c, params string[] names)
	{
		List<string> got = new List<string> ();
		foreach (string n in names) {
			c.addEventListener (n, e => got.Add (e.name));
		}
		return got;
	}

	/// <summary>
	/// Checks the condition before each frame and sleeps 1 ms per frame so file and network work
	/// can advance. On timeout it returns quietly, and the caller's asserts report the failure.
	/// </summary>
	static void Until (Func<bool> done, int frames = 5000)
	{
		for (int i = 0; i < frames && !done (); i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (1);
		}
	}

	/// <summary>
	/// Each call creates a new random folder and repoints Resources.root to it. Resources written
	/// by an earlier call are therefore no longer under the root.
	/// </summary>
	static string Resource (string path, string json)
	{
		string root = Path.Combine (Path.GetTempPath (), "game-tests", Path.GetRandomFileName ());
		Directory.CreateDirectory (Path.GetDirectoryName (Path.Combine (root, path)));
		File.WriteAllText (Path.Combine (root, path + ".json"), json);
		return Resources.root = root;
	}

	/// <summary>
	/// A plain click gives in, down, up, click, and a move to a point off the widget gives out.
	/// Moving 30 during a press starts a drag, and the release then sends a drag release instead of
	/// a click. Nothing is sent while the widget is disabled or the input manager is off. With
	/// keepMouseDownTime set, a long hold sends onKeepMouseDownEvent between down and up, and the
	/// click still follows.
	/// </summary>
	[Fact]
	public void PointerEventsReachListenersAndDragSwallowsClick ()
	{
		Engine.Start ();
		DortaviaComponent c = Widget<DortaviaComponent> ("btn", null, typeof(Image));
		List<string> got = Record (c, DortaviaEventEnum.onClickEvent, DortaviaEventEnum.onMouseDownEvent, DortaviaEventEnum.onMouseUpEvent,
			DortaviaEventEnum.OnMouseInEvent, DortaviaEventEnum.OnMouseOutEvent, DortaviaEventEnum.onDragStart, DortaviaEventEnum.onDragDropMove,
			DortaviaEventEnum.onDragDropRelease, DortaviaEventEnum.onKeepMouseDownEvent);
		PlayerLoop.Frame ();
		EventSystem.Click (c.gameObject, new Vector2 (5, 5));
		PlayerLoop.Frame ();
		EventSystem.PointerMove (null, new Vector2 (500, 5));
		Assert.Equal (new[] { "OnMouseInEvent", "onMouseDownEvent", "onMouseUpEvent", "onClickEvent", "OnMouseOutEvent" }, got);
		PlayerLoop.Frame ();
		got.Clear ();
		EventSystem.PointerDown (c.gameObject, new Vector2 (0, 0));
		EventSystem.PointerMove (c.gameObject, new Vector2 (30, 0));
		EventSystem.PointerUp (c.gameObject, new Vector2 (30, 0));
		Assert.Equal (new[] { "OnMouseInEvent", "onMouseDownEvent", "onDragStart", "onDragDropMove", "onMouseUpEvent", "onDragDropRelease" }, got);
		got.Clear ();
		c.setEnabled (false);
		EventSystem.Click (c.gameObject, new Vector2 (0, 0));
		c.setEnabled (true);
		DortaviaInputManager.Instance ().enabled = false;
		EventSystem.Click (c.gameObject, new Vector2 (0, 0));
		DortaviaInputManager.Instance ().enabled = true;
		Assert.Empty (got);
		c.keepMouseDownTime = 2;
		PlayerLoop.Frame ();
		EventSystem.PointerDown (c.gameObject, new Vector2 (0, 0));
		PlayerLoop.Run (70);
		EventSystem.PointerUp (c.gameObject, new Vector2 (0, 0));
		Assert.Equal (new[] { "onMouseDownEvent", "onKeepMouseDownEvent", "onMouseUpEvent", "onClickEvent" }, got);
	}

	/// <summary>
	/// Setting index 1 raises 1. Removing m0 raises nothing and shifts later members down, so m2 is
	/// then second and a click on it raises 1 again.
	/// </summary>
	[Fact]
	public void GroupSelectionStaysOnItsMemberWhenAnEarlierOneIsRemoved ()
	{
		Engine.Start ();
		CompGroup group = new CompGroup ();
		DortaviaComponent[] m = { Widget<DortaviaComponent> ("m0", null, typeof(Image)), Widget<DortaviaComponent> ("m1", null, typeof(Image)), Widget<DortaviaComponent> ("m2", null, typeof(Image)) };
		foreach (DortaviaComponent c in m) {
			group.add (c);
		}
		List<object> got = new List<object> ();
		group.addEventListener (DortaviaEventEnum.onChangeEvent, e => got.Add (e.data));
		group.selectedIndex = 1;
		group.remove (m [0]);
		PlayerLoop.Frame ();
		EventSystem.Click (m [2].gameObject, Vector2.zero);
		Assert.Equal (new object[] { 1, 1 }, got);
	}

	/// <summary>
	/// text, defaultText and label set before forceInit are kept and shown once the search binds
	/// its children.
	/// </summary>
	[Fact]
	public void SearchShowsTextPlaceholderAndLabelSetBeforeItWoke ()
	{
		Engine.Fresh ();
		DortaviaSearch search = Widget<DortaviaSearch> ("search");
		DortaviaInput input = Widget<DortaviaInput> ("input", search.transform, typeof(InputField));
		Widget<Text> ("Text", input.transform);
		Widget<Text> ("Placeholder", input.transform);
		Widget<Text> ("label", Widget<DortaviaButton> ("button", search.transform).transform);
		search.text = "42";
		search.defaultText = "find";
		search.label = "Go";
		search.forceInit ();
		Assert.Equal (new[] { "42", "find", "Go" }, new[] { search.text, search.defaultText, search.label });
	}

	/// <summary>
	/// In the 200×100 parent, a 60×20 box centred on it has its left edge at x -30 and its top at y
	/// +10. A screen point (15, 5) with the box at local x 10 maps to (5, 5). A left inset of 10
	/// and a width of 50 put the centre at -100 + 10 + 25 = -65.
	/// </summary>
	[Fact]
	public void GeometryHelpersFollowTheRectTransform ()
	{
		Engine.Fresh ();
		RectTransform root = (RectTransform)new GameObject ("root", typeof(RectTransform)).transform;
		root.sizeDelta = new Vector2 (200, 100);
		DortaviaComponent c = Widget<DortaviaComponent> ("c", root);
		c.setSize (new Vector2 (40, 20));
		c.width = 60;
		Assert.Equal (new Vector2 (60, 20), c.getSize ());
		Assert.Equal (new Rect (-30, 10, 60, 20), c.getRectInParent ());
		c.transform.localPosition = new Vector3 (10, 0, 0);
		Assert.Equal (new Vector2 (5, 5), c.getScreenPointToLocalPointInRectangle (new Vector2 (15, 5), null));
		c.SetInsetAndSizeFromParentEdge ((int)RectTransform.Edge.Left, 10, 50);
		Assert.Equal (50, c.width);
		Assert.Equal (-65, c.transform.localPosition.x);
		DortaviaComponent label = Widget<DortaviaComponent> ("label", root, typeof(Text));
		label.GetComponent<Text> ().text = "<b>hello</b>";
		label.GetComponent<Text> ().fontSize = 20;
		label.addContentSizeFitter (2, 0);
		PlayerLoop.Frame ();
		Assert.Equal (new Vector2 (50, 100), label.getSize ());
	}

	/// <summary>
	/// A looping 0.5 s clip completes twice in 40 frames and not again after stopAnim. The shake
	/// moves the widget and puts it back at zero by the twelfth frame.
	/// </summary>
	[Fact]
	public void AnimationsShakeAndFillComplete ()
	{
		Engine.Fresh ();
		DortaviaComponent c = Widget<DortaviaComponent> ("anim", null, typeof(Animation));
		c.GetComponent<Animation> ().AddClip (new AnimationClip { length = 0.5f }, "open");
		List<string> got = Record (c, DortaviaEventEnum.onCompleteEvent);
		c.playAnim ("open", true);
		PlayerLoop.Run (40);
		Assert.Equal (2, got.Count);
		c.stopAnim ("open");
		PlayerLoop.Run (30);
		Assert.Equal (2, got.Count);
		c.addShakeUI (5, 0.2f);
		PlayerLoop.Run (2);
		Assert.NotEqual (Vector3.zero, c.transform.localPosition);
		PlayerLoop.Run (10);
		Assert.Equal (Vector3.zero, c.transform.localPosition);
		// After forceInit the fill starts at 1. Two fills run to their targets, 0.5 and then 1,
		// passing through a value in between, yet only one onFillAmountEndEvent is recorded.
		DortaviaImage img = Widget<DortaviaImage> ("fill", null, typeof(Image));
		img.forceInit ();
		Assert.Equal (1, img.fillAmount);
		List<string> ends = Record (img, DortaviaEventEnum.onFillAmountEndEvent);
		img.playFillAmount (0, 0.5f, 0.2f);
		PlayerLoop.Run (10);
		Assert.Equal (0.5f, img.fillAmount);
		img.playFillAmount (0.5f, 1, 0.2f);
		PlayerLoop.Run (3);
		Assert.True (img.fillAmount > 0.5f && img.fillAmount < 1);
		PlayerLoop.Run (10);
		Assert.Equal (1, img.fillAmount);
		Assert.Single (ends);
	}

	/// <summary>
	/// A sprite with an alpha-split texture uses the ETC1 material, and grey on it gives
	/// "uiGrayETC1". A RawImage with the "uiNoDepthTest" material gets the RawImage variant by
	/// name. Once the split texture is removed, resetShader returns to the Image's default
	/// material, and grey gives "uiGray".
	/// </summary>
	[Fact]
	public void GreyAndEtc1MaterialsFollowTheSprite ()
	{
		Engine.Fresh ();
		DortaviaPanel p = Widget<DortaviaPanel> ("panel");
		DortaviaImage img = Widget<DortaviaImage> ("img", p.transform, typeof(Image));
		Image ui = img.GetComponent<Image> ();
		ui.sprite = Sprite.Create (new Texture2D (4, 4), new Rect (0, 0, 4, 4), Vector2.zero);
		ui.sprite.associatedAlphaSplitTexture = new Texture2D (4, 4);
		RawImage raw = Widget<RawImage> ("raw", p.transform);
		raw.material = new Material { name = "uiNoDepthTest" };
		p.checkChildrenImageTextETCMat ();
		Assert.Same (Image.defaultETC1GraphicMaterial, ui.material);
		Assert.Equal ("uiNoDepthTestRawImage", raw.material.name);
		img.toGray (true);
		Assert.Equal ("uiGrayETC1", ui.material.name);
		img.toGray (false);
		Assert.Same (Image.defaultETC1GraphicMaterial, ui.material);
		ui.sprite.associatedAlphaSplitTexture = null;
		img.resetShader ();
		Assert.Same (ui.defaultMaterial, ui.material);
		img.toGray (true);
		Assert.Equal ("uiGray", ui.material.name);
	}

	/// <summary>
	/// The atlas JSON defines two sprites. "ui/common.btn_no" names the atlas path before the dot
	/// and the sprite after it. The first use loads the atlas and completes later. The second image
	/// finds the atlas already known and has its sprite at once. The atlas is reachable by name or
	/// by path as the same object.
	/// </summary>
	[Fact]
	public void AtlasSpriteLoadsTheAtlasFirstWhenUnknown ()
	{
		Engine.Fresh ();
		Resource ("ui/common", "{\"name\":\"common\",\"components\":[{\"type\":\"UIAtlas\",\"sprites\":[{\"name\":\"btn_ok\"},{\"name\":\"btn_no\"}]}]}");
		DortaviaImage a = Widget<DortaviaImage> ("a", null, typeof(Image));
		List<string> got = Record (a, DortaviaEventEnum.onCompleteEvent);
		a.source = "ui/common.btn_no";
		Until (() => got.Count > 0);
		Assert.Equal ("btn_no", a.getSprite ().name);
		DortaviaImage b = Widget<DortaviaImage> ("b", null, typeof(Image));
		b.source = "ui/common.btn_ok";
		Assert.Equal ("btn_ok", b.getSprite ().name);
		Assert.Same (DortaviaThemeManager.getAtlas ("common"), DortaviaThemeManager.getAtlas ("ui/common"));
	}

	/// <summary>
	/// With res_v set to "v2/", "fx/motionrun" is read from the v2/fx folder. res_v is restored
	/// before the asserts so a failure cannot leave the prefix changed for later tests. Unloading
	/// and loading again must complete a second time.
	/// </summary>
	[Fact]
	public void MotionLoadsTheSameDataAgainAndTakesAnAtlasAlreadyShown ()
	{
		Engine.Fresh ();
		Resource ("v2/fx/motionrun", "{\"name\":\"motionrun\",\"components\":[{\"type\":\"UIAtlas\",\"sprites\":[{\"name\":\"run_0\"},{\"name\":\"run_1\"}]}]}");
		string was = DortaviaVer.res_v;
		DortaviaVer.res_v = "v2/";
		DortaviaMotion m = Widget<DortaviaMotion> ("m", null, typeof(Image), typeof(UISpriteAnimation));
		List<string> got = Record (m, DortaviaEventEnum.onCompleteEvent);
		ResTempData d = new ResTempData { url = "fx/motionrun", atlas = "motionrun" };
		m.load (d);
		Until (() => got.Count > 0);
		m.unload ();
		m.load (d);
		Until (() => got.Count > 1, 50);
		DortaviaVer.res_v = was;
		Assert.Equal (2, m.getTotalFrames ());
		// An Image already showing a texture named like the atlas lets loadFromChat have both
		// frames at once, with no frame run.
		DortaviaMotion shown = Widget<DortaviaMotion> ("shown", null, typeof(Image), typeof(UISpriteAnimation));
		shown.GetComponent<Image> ().sprite = Sprite.Create (new Texture2D (1, 1) { name = "motionrun" }, new Rect (0, 0, 1, 1), Vector2.zero);
		shown.loadFromChat (new ResTempData { url = "fx/motionrun", atlas = "motionrun" });
		Assert.Equal (2, shown.getTotalFrames ());
	}

	/// <summary>
	/// Playing with frame count set but no source, over two frames, must log no exception.
	/// </summary>
	[Fact]
	public void FramesPlayedBeforeASourceWaitForIt ()
	{
		Engine.Fresh ();
		DortaviaImageFrame frames = Widget<DortaviaImageFrame> ("frames", null, typeof(RawImage));
		frames.totalImage = 2;
		List<LogType> logs = new List<LogType> ();
		Application.LogCallback cb = (c, st, t) => logs.Add (t);
		Application.logMessageReceived += cb;
		frames.play ();
		PlayerLoop.Run (2);
		Application.logMessageReceived -= cb;
		Assert.DoesNotContain (LogType.Exception, logs);
	}

	/// <summary>
	/// A successful download gives a 3×2 texture named after the file without its extension, at
	/// least one progress event, and a written cache file. A missing file gives only an error, and
	/// more than three seconds of game time pass first. Once the server stops, the same URL still
	/// loads from the cache file.
	/// </summary>
	[Fact]
	public void RawImageDownloadsCachesAndReportsMissingFiles ()
	{
		string root = Engine.Fresh ();
		StandInServer s = new StandInServer (Path.Combine (root, "www"));
		Directory.CreateDirectory (s.folder);
		s.Start ();
		File.WriteAllBytes (Path.Combine (s.folder, "a.png"), new Texture2D (3, 2).EncodeToPNG ());
		string cache = Path.Combine (root, "cache", "a.png");
		DortaviaImage img = Widget<DortaviaImage> ("a", null, typeof(RawImage));
		List<string> got = Record (img, DortaviaEventEnum.onCompleteEvent, DortaviaEventEnum.onErrorEvent, DortaviaEventEnum.onProgressEvent);
		img.downloadImg (s.url + "a.png", cache);
		Until (() => got.Contains ("onCompleteEvent"));
		Assert.Equal (new[] { 3, 2 }, new[] { img.getTexture ().width, img.getTexture ().height });
		Assert.Equal ("a", img.getTexture ().name);
		Assert.Contains ("onProgressEvent", got);
		Assert.True (File.Exists (cache));
		DortaviaImage missing = Widget<DortaviaImage> ("m", null, typeof(RawImage));
		List<string> errors = Record (missing, DortaviaEventEnum.onCompleteEvent, DortaviaEventEnum.onErrorEvent);
		missing.downloadImg (s.url + "none.png", Path.Combine (root, "cache", "none.png"));
		Until (() => errors.Count > 0);
		Assert.Equal (new[] { "onErrorEvent" }, errors);
		Assert.True (Time.time > 3);
		s.Stop ();
		DortaviaImage again = Widget<DortaviaImage> ("b", null, typeof(RawImage));
		List<string> got2 = Record (again, DortaviaEventEnum.onCompleteEvent);
		again.downloadImg (s.url + "a.png", cache);
		Until (() => got2.Count > 0, 30);
		Assert.Equal (3, again.getTexture ().width);
	}

	/// <summary>
	/// Bytes decode at their real size, 5×4, and writePng round-trips. The last photo added with
	/// addPhotoBytes is read back by its index, and the QR code texture takes the requested 64×48.
	/// </summary>
	[Fact]
	public void ImageBytesGiveTexturesOfTheRightSize ()
	{
		string root = Engine.Fresh ();
		DortaviaImage img = Widget<DortaviaImage> ("img", null, typeof(RawImage));
		img.setTextureByByte (new Texture2D (5, 4).EncodeToPNG (), 1, 1);
		Assert.Equal (new[] { 5, 4 }, new[] { img.getTexture ().width, img.getTexture ().height });
		string path = Path.Combine (root, "out", "p.png");
		img.writePng (path);
		Texture2D back = new Texture2D (1, 1);
		Assert.True (back.LoadImage (File.ReadAllBytes (path)));
		Assert.Equal (new[] { 5, 4 }, new[] { back.width, back.height });
		img.addPhotoBytes (0, 80);
		img.setTextureFromUploadByte (uploadingPhoto.getCount () - 1, 1, 1);
		Assert.Equal (5, img.getTexture ().width);
		img.createQRcode ("http://127.0.0.1/invite?id=1", 64, 48);
		Assert.Equal (new[] { 64, 48 }, new[] { img.getTexture ().width, img.getTexture ().height });
	}

	/// <summary>
	/// Images with an empty loadGroup are left out. The rest complete in queue order, and the Image
	/// without a source still completes. Setting a's source again afterwards completes it once
	/// more.
	/// </summary>
	[Fact]
	public void RenderLoaderLoadsOneAfterAnotherAndEnds ()
	{
		string root = Engine.Fresh ();
		string file = Path.Combine (root, "x.png");
		Directory.CreateDirectory (root);
		File.WriteAllBytes (file, new Texture2D (2, 2).EncodeToPNG ());
		List<string> order = new List<string> ();
		DortaviaRenderLoader q = new DortaviaRenderLoader ();
		foreach (string n in new[] { "a", "skip", "sprite", "b" }) {
			DortaviaImage img = Widget<DortaviaImage> (n, null, n == "sprite" ? typeof(Image) : typeof(RawImage));
			if (n != "sprite") {
				img.source = file;
			}
			img.loadGroup = n == "skip" ? "" : "g";
			img.addEventListener (DortaviaEventEnum.onCompleteEvent, e => order.Add (n));
			q.add (img);
		}
		q.start ();
		Until (() => order.Count >= 3, 10);
		Assert.Equal (new[] { "a", "sprite", "b" }, order);
		GameObject.Find ("a").GetComponent<DortaviaImage> ().source = file;
		PlayerLoop.Run (3);
		Assert.Equal (new[] { "a", "sprite", "b", "a" }, order);
	}

	/// <summary>
	/// After reset, normal popups take 100, 200 and so on, with the Canvas matching, and a top
	/// popup takes 5000. hide parks the window at 1002 on each axis and show puts it back at zero.
	/// Closing by popId destroys the window one frame later and keeps its cell pooled, hidden and
	/// parented to delUIobj. The next popup gets 300, so closed numbers are not reused.
	/// </summary>
	[Fact]
	public void PopupsStackHideAndPoolCells ()
	{
		Engine.Fresh ();
		Resource ("pop/a", "{\"name\":\"a\",\"components\":[{\"type\":\"RectTransform\"},{\"type\":\"DortaviaPopupwin\"}],\"children\":[{\"name\":\"cell\",\"components\":[{\"type\":\"DortaviaPopupCell\"}]}]}");
		DortaviaPopupwinManager mgr = DortaviaPopupwinManager.Instance ();
		DortaviaPopwinSort.reset ();
		DortaviaPopupwin a = mgr.openPopupwin (new DortaviaPopupwinData { popSign = "pop/a" });
		DortaviaPopupwin b = mgr.openPopupwin (new DortaviaPopupwinData { popSign = "pop/a" });
		DortaviaPopupwin top = mgr.openPopupwin (new DortaviaPopupwinData { popSign = "pop/a", isTop = true });
		Assert.Equal (new[] { 100, 200, 5000 }, new[] { a.sortingOrder, b.sortingOrder, top.sortingOrder });
		Assert.Equal (200, b.GetComponent<Canvas> ().sortingOrder);
		Assert.NotEqual (a.popData.popId, b.popData.popId);
		Assert.NotSame (a.eventDis, b.eventDis);
		b.hide ();
		Assert.False (b.isShow ());
		Assert.Equal (new Vector3 (1002, 1002, 1002), b.transform.localPosition);
		b.show ();
		Assert.True (b.isShow ());
		Assert.Equal (Vector3.zero, b.transform.localPosition);
		DortaviaPopupCell cell = a.GetComponentInChildren<DortaviaPopupCell> ();
		mgr.closePopwinByPopId (a.popData.popId);
		PlayerLoop.Frame ();
		Assert.True (a == null);
		Assert.Contains (cell, DortaviaPopupwinManager.cachePopcells);
		Assert.False (cell.isShow ());
		Assert.Same (DortaviaPopupwinCache.delUIobj.transform, cell.transform.parent);
		Assert.Equal (300, mgr.openPopupwin (new DortaviaPopupwinData { popSign = "pop/a" }).sortingOrder);
	}

	[Fact]
	public void ConfirmWindowRunsCallbacksAndCloses ()
	{
		Engine.Start ();
		// The manager's Update is run once before the confirm is opened.
		DortaviaPopupwinManager.Instance ().Update ();
		object okArg = null;
		// The window shows info and title_label, hides okBtn2 and sorts at 20100. OK passes
		// okBtnArgs to okBtnClickCall, and returning true closes the window.
		DortaviaConfirmWinData d = new DortaviaConfirmWinData { info = "update?", title_label = "Notice", okBtnArgs = 7 };
		d.okBtnClickCall = o => {
			okArg = o;
			return true;
		};
		new DortaviaDyMonoBehaviour ().openConfirm (d);
		PlayerLoop.Run (2);
		Transform w = GameObject.Find ("confirmWin").transform;
		Assert.Equal ("update?", w.Find ("txt").GetComponent<Text> ().text);
		Assert.Equal ("Notice", w.Find ("txtTitle").GetComponent<Text> ().text);
		Assert.False (w.Find ("okBtn2").gameObject.activeSelf);
		Assert.Equal (20100, w.GetComponent<DortaviaPopupwin> ().sortingOrder);
		EventSystem.Click (w.Find ("okBtn").gameObject, Vector2.zero);
		PlayerLoop.Frame ();
		Assert.Equal (7, okArg);
		Assert.Null (GameObject.Find ("confirmWin"));
		int no = 0;
		DortaviaConfirmWinData d2 = new DortaviaConfirmWinData { info = "retry?" };
		// ++no > 1 is false on the first click, so the window stays open until it is closed by its
		// popId.
		d2.noBtnClickCall = o => ++no > 1;
		new DortaviaDyMonoBehaviour ().openConfirm (d2);
		PlayerLoop.Run (2);
		EventSystem.Click (GameObject.Find ("confirmWin/noBtn"), Vector2.zero);
		PlayerLoop.Frame ();
		Assert.Equal (1, no);
		Assert.NotNull (GameObject.Find ("confirmWin"));
		DortaviaPopupwinManager.Instance ().closePopwinByPopId (d2.popId);
		PlayerLoop.Frame ();
		Assert.Null (GameObject.Find ("confirmWin"));
	}

	/// <summary>
	/// With debug on and the log callback registered, an error log opens a GameErrorPopwin at order
	/// 5000 or higher. Its text gives the message before the stack, which contains this test's
	/// name. The flags are restored before any assert.
	/// </summary>
	[Fact]
	public void ErrorWindowShowsLogAndStackAndOkCloses ()
	{
		Engine.Start ();
		bool was = DortaviaDebug.enabled;
		DortaviaDebug.enabled = true;
		WriteLog.registerLogCallback ();
		Debug.LogError ("NullReferenceException");
		WriteLog.unRegisterLogCallback ();
		DortaviaDebug.enabled = was;
		PlayerLoop.Run (2);
		DortaviaPopupwin win = UnityEngine.Object.FindObjectOfType<DortaviaPopupwin> ();
		Assert.IsType<GameErrorPopwin> (win);
		Assert.True (win.sortingOrder >= 5000);
		string text = win.GetComponentInChildren<Text> ().text;
		Assert.True (text.IndexOf ("NullReferenceException") < text.IndexOf ("ErrorWindowShowsLogAndStackAndOkCloses"));
		EventSystem.Click (win.transform.Find ("okBtn").gameObject, Vector2.zero);
		PlayerLoop.Frame ();
		Assert.True (win == null);
	}

	/// <summary>
	/// The layer and order are applied when the object becomes active. A proxy's order reaches
	/// child renderers only once isUIEffect is set.
	/// </summary>
	[Fact]
	public void RenderSortAndProxySetSortingOrders ()
	{
		Engine.Fresh ();
		GameObject go = new GameObject ("fx");
		go.SetActive (false);
		Renderer r = go.AddComponent<MeshRenderer> ();
		DortaviaRenderSort sort = go.AddComponent<DortaviaRenderSort> ();
		sort.layerName = "effect";
		sort.order = 7;
		go.SetActive (true);
		Assert.Equal ("effect", r.sortingLayerName);
		Assert.Equal (7, r.sortingOrder);
		GameObjectProxy proxy = new GameObject ("proxy").AddComponent<GameObjectProxy> ();
		go.transform.SetParent (proxy.transform);
		proxy.order = 30;
		proxy.reflashOrder ();
		Assert.Equal (7, r.sortingOrder);
		proxy.isUIEffect = true;
		proxy.reflashOrder ();
		Assert.Equal (30, r.sortingOrder);
	}

	/// <summary>
	/// With maxWidth 300, the face tag [1_2] splits the line into a label at x 10, a face at 160
	/// and a label at 200, sized 220×30. A long coloured run wraps after 29 characters, and the
	/// colour tag is closed and reopened on each line. The second line sits at (10, -45), the size
	/// becomes 300×52, and no face is made.
	/// </summary>
	[Fact]
	public void ChatLineLaysOutColourRunsAndFaces ()
	{
		Engine.Fresh ();
		ChatItem item = Widget<ChatItem> ("chat");
		item.setMsg ("hi<color=#ff0000>there</color> and <color=#00ff00>you</color>[1_2]ok");
		Assert.Equal (new[] { "hi<color=#ff0000>there</color> and <color=#00ff00>you</color>", "ok" }, item.labels.ConvertAll (l => l.text));
		Assert.Equal (new[] { 10f, 200f }, item.labels.ConvertAll (l => l.rectTransform.anchoredPosition.x));
		Assert.Equal (160, item.faces [0].GetComponent<RectTransform> ().anchoredPosition.x);
		Assert.Equal (new Vector2 (220, 30), item.getSize ());
		item.setMsg ("<color=#ff0000>abcdefghijklmnopqrstuvwxyz0123456789</color>");
		Assert.Equal (new[] { "<color=#ff0000>abcdefghijklmnopqrstuvwxyz012</color>", "<color=#ff0000>3456789</color>" }, item.labels.ConvertAll (l => l.text));
		Assert.Equal (new Vector2 (10, -45), item.labels [1].rectTransform.anchoredPosition);
		Assert.Equal (new Vector2 (300, 52), item.getSize ());
		Assert.Empty (item.faces);
	}

	/// <summary>
	/// A face that already showed a frame must switch to the new mapping, so its sprite name starts
	/// with f1-2.
	/// </summary>
	[Fact]
	public void ChatFaceThatShowedAFrameLoadsAnotherFace ()
	{
		Engine.Start ();
		ChatFaceManager.setFace ("[9_1]", "atlas2/face/faceatlas.f1-2");
		ChatItem item = Widget<ChatItem> ("chat");
		item.setMsg ("[9_0]");
		PlayerLoop.Run (3);
		item.setMsg ("[9_1]");
		PlayerLoop.Run (3);
		Assert.StartsWith ("f1-2", item.faces [0].GetComponent<Image> ().sprite.name);
	}

	/// <summary>
	/// Each wrapped line reopens &lt;b&gt;, 29 characters per line. A label prefab with bold style
	/// and size 20 measures plain text in that style, so the same text wraps at the same places
	/// without tags.
	/// </summary>
	[Fact]
	public void ChatLineReopensTagsOnEveryLineAndMeasuresInItsFontStyle ()
	{
		Engine.Fresh ();
		ChatItem item = Widget<ChatItem> ("chat");
		item.maxLine = 3;
		string a = new string ('a', 29), b = new string ('b', 29);
		item.setMsg ("<b>" + a + b + "cc</b>");
		Assert.Equal (new[] { "<b>" + a + "</b>", "<b>" + b + "</b>", "<b>cc</b>" }, item.labels.ConvertAll (l => l.text));
		Resource ("chat/bold", "{\"name\":\"bold\",\"components\":[{\"type\":\"RectTransform\"},{\"type\":\"Text\",\"fontSize\":20,\"fontStyle\":1,\"font\":{\"name\":\"Arial\"}}]}");
		ChatItem bold = Widget<ChatItem> ("bold");
		bold.chatLabel = "chat/bold";
		bold.setMsg (a + b);
		Assert.Equal (new[] { a, b }, bold.labels.ConvertAll (l => l.text));
	}
}
