using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection ("Engine")]
public class UiControlsTests
{
	static GameObject Node (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name, typeof(RectTransform));
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		return go;
	}

	static T Labelled<T> (GameObject go, params string[] children) where T : Component
	{
		foreach (string c in children) {
			Node (c, go.transform).AddComponent<Text> ();
		}
		return go.AddComponent<T> ();
	}

	static void Click (GameObject go)
	{
		EventSystem.PointerDown (go, Vector2.zero);
		EventSystem.PointerUp (go, Vector2.zero);
	}

	static DortaviaCheckBox Box (string name, ToggleGroup group)
	{
		GameObject go = Node (name);
		Toggle t = go.AddComponent<Toggle> ();
		t.graphic = Node ("mark", go.transform).AddComponent<Image> ();
		t.group = group;
		return Labelled<DortaviaCheckBox> (go, "Label");
	}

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

	[Fact]
	public void ComboBoxListsOptionsAndCountsItsSelectionFromOne ()
	{
		Engine.Fresh ();
		GameObject go = Node ("combo");
		Dropdown dd = go.AddComponent<Dropdown> ();
		DortaviaComboBox combo = Labelled<DortaviaComboBox> (go, "Label");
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

	[Fact]
	public void InputFiltersItsTextAndReportsChangesAndEndOfEditing ()
	{
		Engine.Fresh ();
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
		input.isPassword = true;
		input.readOnly = true;
		input.defaultText = "name";
		Assert.True (input.isPassword && input.readOnly && field.inputType == InputField.InputType.Password);
		Assert.Equal ("name", go.transform.Find ("Placeholder").GetComponent<Text> ().text);
		input.ActivateInputField ();
		input.DeactivateInputField ();
		Assert.Equal (1, ends);
	}

	[Fact]
	public void TabGroupSelectsTheClickedMemberAndSendsItsIndex ()
	{
		Engine.Start ();
		CompGroup tabs = new CompGroup ();
		DortaviaComponent[] comps = { Node ("t0").AddComponent<DortaviaComponent> (), Node ("t1").AddComponent<DortaviaComponent> (), Node ("t2").AddComponent<DortaviaComponent> () };
		foreach (DortaviaComponent c in comps) {
			tabs.add (c);
		}
		List<object> got = new List<object> ();
		tabs.addEventListener (DortaviaEventEnum.onChangeEvent, e => got.Add (e.data));
		tabs.selectedIndex = 0;
		PlayerLoop.Frame ();
		Click (comps [2].gameObject);
		Click (comps [2].gameObject);
		Assert.Equal (new object[] { 0, 2 }, got);
		Assert.Equal (2, tabs.selectedIndex);
	}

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
		DortaviaContainerComponent plain = List (out content).gameObject.AddComponent<DortaviaContainerComponent> ();
		plain.addEventListener (DortaviaEventEnum.onChangeEvent, e => got.Add (e.data));
		plain.selectedIndex = 4;
		Assert.Equal (new object[] { 9, 1, 4 }, got);
		Assert.Equal (Vector2.zero, content.anchoredPosition);
	}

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

	[Fact]
	public void RadarBuildsItsPolygonOutlineAndCornerDots ()
	{
		Engine.Start ();
		UIRadar radar = Node ("radar").AddComponent<UIRadar> ();
		radar.rectTransform.sizeDelta = new Vector2 (200, 200);
		radar.DrawPolygon (4, new float[] { 1, 0.5f, 1, 0.5f });
		PlayerLoop.Frame ();
		Assert.Equal (40, radar.mesh.currentVertCount);
		UIVertex v = new UIVertex ();
		radar.mesh.PopulateUIVertex (ref v, 5);
		Assert.True ((v.position - new Vector3 (45, 0, 0)).magnitude < 0.01f);
		radar.mesh.PopulateUIVertex (ref v, 29);
		Assert.Equal ((Color32)Color.black, v.color);
		Assert.Equal (4, radar.GetComponentsInChildren<Image> ().Length);
		radar.DrawPolygon (6, 1, 1, 1, 1, 1, 0.2f);
		PlayerLoop.Frame ();
		Assert.Equal (56, radar.mesh.currentVertCount);
	}

	[Fact]
	public void ChatFacesMapKeysToAtlasAndFrame ()
	{
		ChatFaceManager.setFace ("smile", "atlas2/face/happy.f2-3");
		ChatFaceData face = ChatFaceManager.getFacePath ("smile");
		Assert.Equal (new[] { "atlas2/face/happy", "happy", "f2-3" }, new[] { face.faceAtlasPath, face.faceAtlasName, face.faceName });
		Assert.Equal ("f1-1", ChatFaceManager.getFacePath ("unknown").faceName);
	}
}
