/*
 * Tests the tween wrappers by driving their targets through PlayerLoop frames and checking the
 * resulting alpha, position, scale, rotation and text. Img resets the engine and returns a fresh
 * Image object, and Near compares vectors within 0.01. The cases cover the NGUI-style tweens and
 * queue, the DOTween wrappers and queue, and the TestDOTween, TestDOTweenb, TestLoadImg, testAltas
 * and testPlay scenes.
 */
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection ("Engine")]
public class TweenTests
{
	static GameObject Img (string name)
	{
		Engine.Fresh ();
		return new GameObject (name).AddComponent<Image> ().gameObject;
	}

	static bool Near (Vector3 a, Vector3 b)
	{
		return (a - b).magnitude < 0.01f;
	}

	[Fact]
	public void AlphaTweenFadesAfterDelayThenReversesAndReportsEachEnd ()
	{
		GameObject go = Img ("img");
		CanvasRenderer r = go.GetComponent<CanvasRenderer> ();
		// Fades the x component of fromPoss to toPos, 0 to 1 over 0.5 s after a 0.2 s delay, and
		// reverses after each end while repeatReverseBool stays true.
		DortaviaTweenAlpha tw = new DortaviaTweenAlpha (go, 0.5f);
		List<DortaviaEvent> done = new List<DortaviaEvent> ();
		List<float> ends = new List<float> ();
		tw.addEventListener (DortaviaEventEnum.onCompleteEvent, e => {
			done.Add (e);
			ends.Add (r.GetAlpha ());
		});
		tw.fromPoss = "0,0,0";
		tw.toPos = new Vector3 (1, 0, 0);
		tw.delay = 0.2f;
		tw.methodType = 2;
		tw.repeatReverseBool = true;
		tw.play ();
		PlayerLoop.Run (5);
		// Still inside the delay, so alpha has not moved from 0.
		Assert.Equal (0f, r.GetAlpha ());
		PlayerLoop.Run (7);
		Assert.InRange (r.GetAlpha (), 0.5f, 0.9f);
		PlayerLoop.Run (12);
		// The first end fires one complete event with the wrapper as target, and the tween keeps
		// running in reverse.
		Assert.Single (done);
		Assert.Same (tw, done [0].target);
		Assert.True (tw.reverseBool && tw.isRunning ());
		PlayerLoop.Run (30);
		tw.repeatReverseBool = false;
		PlayerLoop.Run (30);
		// Ends are logged at alpha 1, back at 0, then 1 again, after which the cleared flag stops
		// it.
		Assert.Equal (new float[] { 1, 0, 1 }, ends);
		Assert.False (tw.isRunning ());
		// Replays reuse one TweenAlpha component instead of adding another each time.
		Assert.Single (go.GetComponents<TweenAlpha> ());
	}

	[Fact]
	public void UnscaledAlphaTweenRunsWhileTimeIsStopped ()
	{
		GameObject go = Img ("img");
		DortaviaTweenAlpha tw = new DortaviaTweenAlpha (go, 0.2f);
		tw.toPos = Vector3.one;
		tw.setUnscaledTime ();
		// Time is stopped, so only an unscaled tween can reach alpha 1; timeScale is restored
		// before the assert so the state does not leak.
		Time.timeScale = 0;
		tw.play ();
		PlayerLoop.Run (10);
		Time.timeScale = 1;
		Assert.Equal (1f, go.GetComponent<CanvasRenderer> ().GetAlpha ());
	}

	[Fact]
	public void NguiStyleWrappersMoveScaleRotateAndQueueToTheirTargets ()
	{
		GameObject go = Img ("img");
		DortaviaTweenMove move = new DortaviaTweenMove (go, 0.3f);
		move.toPos = new Vector3 (100, 0, 0);
		DortaviaTweenScale scale = new DortaviaTweenScale (go, 0.3f);
		scale.fromPos = Vector3.one;
		scale.toPos = Vector3.one * 2;
		DortaviaTweenRotation rot = new DortaviaTweenRotation (go, 0.3f);
		rot.toPos = new Vector3 (0, 0, 90);
		DortaviaTweenQueue queue = new DortaviaTweenQueue (go, 0);
		queue.Append (move);
		queue.Append (scale);
		queue.Append (rot);
		int done = 0;
		queue.addEventListener (DortaviaEventEnum.onCompleteEvent, e => done++);
		queue.play ();
		// Move reaches its target while scale is not yet at 2, showing the queued steps run one
		// after another.
		PlayerLoop.Run (12);
		Assert.True (Near (go.transform.localPosition, new Vector3 (100, 0, 0)));
		Assert.True (go.transform.localScale.x < 2f);
		PlayerLoop.Run (30);
		Assert.Equal (1, done);
		Assert.True (Near (go.transform.localScale, Vector3.one * 2));
		Assert.True (Near (go.transform.localEulerAngles, new Vector3 (0, 0, 90)));
	}

	[Fact]
	public void DOTweenWrappersMoveScaleRotateShakeTypeAndFollowPaths ()
	{
		GameObject go = Img ("img");
		Text text = new GameObject ("txt").AddComponent<Text> ();
		DortaviaDOTweenMove move = new DortaviaDOTweenMove (go, 0.5f);
		move.toPos = new Vector3 (10, 20, 0);
		move.worldSpace = true;
		move.easeType = Ease.InOutQuad;
		move.play ();
		DortaviaDOTweenScale scale = new DortaviaDOTweenScale (go, 0.5f);
		scale.fromPos = Vector3.one;
		scale.toPos = Vector3.one * 3;
		scale.play ();
		DortaviaDOTweenText typing = new DortaviaDOTweenText (text.gameObject, 0.8f);
		typing.textStr = "ab<color=#ff0000>cd</color>";
		typing.richText = true;
		typing.play ();
		PlayerLoop.Run (17);
		// With three of the four visible characters typed, the colour tag is still closed around
		// the partial "c".
		Assert.Equal ("ab<color=#ff0000>c</color>", text.text);
		Assert.True (Near (go.transform.position, new Vector3 (10, 20, 0)));
		Assert.True (Near (go.transform.localScale, Vector3.one * 3));
		DortaviaDOTweenRotation rot = new DortaviaDOTweenRotation (go, 0.5f);
		rot.toPos = new Vector3 (0, 0, 270);
		// FastBeyond360 turns the full 270° forward, so partway through z is between 100 and 170
		// instead of taking the short way to -90.
		rot.doTween.optionalRotationMode = RotateMode.FastBeyond360;
		rot.play ();
		PlayerLoop.Run (8);
		Assert.InRange (go.transform.eulerAngles.z, 100f, 170f);
		DortaviaDOTweenShake shake = new DortaviaDOTweenShake (go, 1f);
		shake.toPos = Vector3.one * 40;
		shake.play ();
		PlayerLoop.Run (10);
		Assert.False (Near (go.transform.localPosition, new Vector3 (10, 20, 0)));
		PlayerLoop.Run (30);
		// After the shake ends the position returns to where the move left it.
		Assert.True (Near (go.transform.localPosition, new Vector3 (10, 20, 0)));
		Assert.Equal (270f, go.transform.eulerAngles.z, 1);
		Assert.Equal ("ab<color=#ff0000>cd</color>", text.text);
		DortaviaDOTweenPath path = new DortaviaDOTweenPath (go, 1f);
		path.waypoints = new Vector3[] { new Vector3 (10, 0, 0), new Vector3 (0, 0, 0) };
		path.play ();
		PlayerLoop.Run (20);
		Assert.True (Near (go.transform.position, new Vector3 (10, 0, 0)));
		PlayerLoop.Run (12);
		DortaviaDOTweenBezier2D bezier = new DortaviaDOTweenBezier2D (go, 0.4f);
		bezier.p1 = new Vector3 (0, 4, 0);
		bezier.p2 = new Vector3 (4, 4, 0);
		bezier.p3 = new Vector3 (4, 0, 0);
		bezier.play ();
		PlayerLoop.Run (6);
		// Starting at the path's end (0,0,0), the cubic curve at its half gives x = (3·4 + 4)/8 =
		// 2 and y = (3·4 + 3·4)/8 = 3.
		Assert.True (Near (go.transform.position, new Vector3 (2, 3, 0)));
		PlayerLoop.Run (10);
		Assert.True (Near (go.transform.position, new Vector3 (4, 0, 0)));
	}

	[Fact]
	public void DOTweenQueuePlaysItsStepsInTurnAndPausesAndResumes ()
	{
		GameObject go = Img ("img");
		DortaviaDOTweenScale scale = new DortaviaDOTweenScale (go, 0.5f);
		scale.fromPos = Vector3.one;
		scale.toPos = Vector3.one * 2;
		DortaviaDOTweenMove move = new DortaviaDOTweenMove (go, 0.5f);
		move.toPos = new Vector3 (30, 0, 0);
		DortaviaDOTweenQueue queue = new DortaviaDOTweenQueue (null, 1);
		// autoKill false keeps the queue so it can be played again at the end of the test.
		queue.autoKill = false;
		int done = 0;
		queue.addEventListener (DortaviaEventEnum.onCompleteEvent, e => done++);
		queue.Append (scale);
		queue.AppendInterval (1f);
		queue.Append (move);
		PlayerLoop.Run (20);
		Assert.True (Near (go.transform.localScale, Vector3.one * 2));
		// The 1 s interval after the scale holds the move back, so position is still zero.
		Assert.Equal (Vector3.zero, go.transform.localPosition);
		queue.pause ();
		PlayerLoop.Run (30);
		Assert.Equal (Vector3.zero, go.transform.localPosition);
		queue.resume ();
		PlayerLoop.Run (45);
		Assert.True (Near (go.transform.localPosition, new Vector3 (30, 0, 0)));
		Assert.Equal (1, done);
		// Replaying restarts from the first step, so scale is back near 1.
		queue.play ();
		PlayerLoop.Run (2);
		Assert.True (go.transform.localScale.x < 1.2f);
	}

	[Fact]
	public void TestScenesRunTheirTweensFromStartAndTheirButtons ()
	{
		GameObject img = Img ("img");
		GameObject root = new GameObject ("scene");
		TestDOTween scene = root.AddComponent<TestDOTween> ();
		scene.img = img.GetComponent<Image> ();
		scene.img2 = new GameObject ("img2").AddComponent<Image> ();
		scene.text = new GameObject ("text").AddComponent<Text> ();
		scene.go = new GameObject ("go");
		scene._camera = new GameObject ("cam").AddComponent<Camera> ();
		TestDOTweenb sceneb = root.AddComponent<TestDOTweenb> ();
		sceneb.go = new GameObject ("go2");
		PlayerLoop.Frame ();
		scene.startTweenMove ();
		scene.StartTweenScale ();
		scene.startText ();
		scene.startPath ();
		sceneb.onClickHandler ();
		PlayerLoop.Run (31);
		Assert.Equal (new Vector3 (100, 0, 0), img.transform.localPosition);
		Assert.Equal (Vector3.one * 2, img.transform.localScale);
		// TestDOTweenb's click handler is expected to leave go2 at (-0.085, 0.65, 0).
		Assert.Equal (new Vector3 (-0.085f, 0.65f, 0f), sceneb.go.transform.position);
		Assert.Equal ("测试打字文", scene.text.text);
		// After stopPath the camera must not move for 300 frames.
		scene.stopPath ();
		Vector3 at = scene._camera.transform.position;
		PlayerLoop.Run (300);
		Assert.Equal (at, scene._camera.transform.position);
		Assert.EndsWith ("<color=#ff0000>1234</color>", scene.text.text);
		scene.startNewRotationTween ();
		PlayerLoop.Run (7);
		Assert.InRange (img.transform.eulerAngles.z, 100f, 200f);
		scene.startNewQueueTween ();
		scene.Queuepause ();
		PlayerLoop.Run (5);
		scene.QueueResume ();
		scene.QueueplayForward ();
		PlayerLoop.Run (190);
		Assert.Equal (new Vector3 (300, 0, 0), img.transform.localPosition);
	}

	[Fact]
	public void SmallTestScenesLoadTheirImagePlayTheirAnimationAndAnswer ()
	{
		Engine.Fresh ();
		// Writes a .im image built with 3 and 5, whose loaded texture the test expects to be 5
		// high.
		UiControlsTests.WriteIm (Path.Combine (Application.streamingAssetsPath, "Resources/res/img/flowericon/6001.im"), UiControlsTests.ImBody (3, 5));
		GameObject root = new GameObject ("scene");
		root.AddComponent<ImageDESManager> ();
		root.AddComponent<testAltas> ();
		TestLoadImg load = root.AddComponent<TestLoadImg> ();
		load.img = new GameObject ("img").AddComponent<RawImage> ();
		testPlay play = root.AddComponent<testPlay> ();
		play.time = 0.5f;
		play.animator = new GameObject ("anim").AddComponent<Animator> ();
		play.effectObj = new GameObject ("fx");
		play.effectObj.SetActive (false);
		List<string> logs = new List<string> ();
		Application.LogCallback cb = (c, st, t) => logs.Add (c);
		Application.logMessageReceived += cb;
		// The test222 extension is expected to log exactly "2222".
		root.transform.test222 ();
		Application.logMessageReceived -= cb;
		Assert.Equal (new[] { "2222" }, logs);
		load.loadStart ();
		PlayerLoop.Run (14);
		Assert.Equal (5, load.img.texture.height);
		// The effect object stays off until play.time has passed, then turns on, and the animator
		// plays state 0 once.
		Assert.False (play.effectObj.activeSelf);
		PlayerLoop.Run (3);
		Assert.True (play.effectObj.activeSelf);
		Assert.Equal (new[] { 0 }, play.animator.playedStates);
	}
}
