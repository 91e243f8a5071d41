/*
 * Test component whose public methods play tween wrappers on objects assigned in the inspector.
 * Start builds every wrapper and gives it default targets. Each start method then recomputes its
 * targets from the current transforms and calls play, so repeated calls continue from where the
 * last tween ended. The queue methods act only after startNewQueueTween has built a queue.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class TestDOTween : MonoBehaviour {

	/// <summary>
	/// Start dereferences img, img2, text, go and _camera, so leaving any of them unassigned throws
	/// there.
	/// </summary>
	public Image img;
	public Image img2;
	public Text text;
	public GameObject go;
	public Camera _camera;


	/// <summary>
	/// dotweenMove moves go, and dotweenMove2 moves img.
	/// </summary>
	private DortaviaDOTweenMove dotweenMove;
	private DortaviaDOTweenMove dotweenMove2;

	private DortaviaTweenMove tweenMove;
	private DortaviaTweenScale tweenScale;
	private DortaviaDOTweenScale doTweenScale;
	private DortaviaTweenRotation tweenRotation;
	private DortaviaDOTweenRotation doTweenRotation;
	private DortaviaDOTweenQueue doTweenQueue;
	private DortaviaTweenQueue dortaviaTweenQueue;
	private DortaviaDOTweenShake shake;
	private DortaviaDOTweenText dortaviaDOTweenText;
	private DortaviaDOTweenPath dortaviaDOTweenPath;

	private DG.Tweening.Sequence sq;

	/// <summary>
	/// Contains a color tag, and startText plays it with richText set.
	/// </summary>
	private string val = "测试打字文字效果,123456,123456<color=#ff0000>1234</color>";


	// Use this for initialization
	void Start () {
		dotweenMove = new DortaviaDOTweenMove (go,0.5f);

		dotweenMove2 = new DortaviaDOTweenMove (img.gameObject,2.5f);

		// Most wrappers below target img.gameObject, so the move, scale and rotation tests all act
		// on the same image.
		tweenMove = new DortaviaTweenMove (img.gameObject, 0.5f);
		tweenScale = new DortaviaTweenScale (img.gameObject, 0.5f);
		doTweenScale = new DortaviaDOTweenScale (img.gameObject, 0.5f);
		doTweenRotation = new DortaviaDOTweenRotation (img.gameObject, 0.5f);
		tweenRotation = new DortaviaTweenRotation (img.gameObject, 0.5f);
		dortaviaTweenQueue = new DortaviaTweenQueue (img.gameObject, 0.5f);

		// The start methods overwrite these defaults before each play.
		tweenMove.fromPos = tweenMove.target.transform.localPosition;
		tweenMove.toPos = new Vector3(tweenMove.target.transform.localPosition.x + 100,tweenMove.target.transform.localPosition.y,tweenMove.target.transform.localPosition.z);
		tweenMove.worldSpace = false;

		tweenScale.fromPos = Vector3.one;
		tweenScale.toPos = Vector3.one * 2;


		dotweenMove.fromPos = new Vector3(0f,0f,0f);
		// The target is img's world position shifted by -1 on x and +1 on y, keeping go's own
		// world z.
		dotweenMove.toPos = new Vector3 (dotweenMove2.target.transform.position.x-1,dotweenMove2.target.transform.position.y+1,dotweenMove.target.transform.position.z);
		dotweenMove.worldSpace = true;

		// x comes from go's local position rather than img's, y from img's, and z from go's world
		// position.
		dotweenMove2.toPos = new Vector3(dotweenMove.target.transform.localPosition.x - 100,dotweenMove2.target.transform.localPosition.y,dotweenMove.target.transform.position.z);
		dotweenMove2.worldSpace = false;
		dotweenMove2.easeType = DG.Tweening.Ease.InOutQuad;

		doTweenScale.fromPos = Vector3.one;
		doTweenScale.toPos = Vector3.one * 2;
		doTweenScale.easeType = DG.Tweening.Ease.InOutQuad;

		Vector3 toVect = new Vector3(0f,0f,359f);
		doTweenRotation.fromPos = doTweenRotation.target.transform.eulerAngles;
		doTweenRotation.toPos = doTweenRotation.target.transform.eulerAngles + toVect;
		// FastBeyond360 lets DOTween turn through the full 359 degrees instead of taking the
		// shortest way.
		doTweenRotation.doTween.optionalRotationMode = RotateMode.FastBeyond360;
		doTweenRotation.easeType = DG.Tweening.Ease.InOutQuad;

		sq = DOTween.Sequence ();

		shake = new DortaviaDOTweenShake (img2.gameObject, 2.0f);

		dortaviaDOTweenText = new DortaviaDOTweenText (text.gameObject,5f);

		dortaviaDOTweenPath = new DortaviaDOTweenPath (_camera.gameObject,10f);
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void startTweenMove(){
		// Reads the current local position on each call, so every call moves img another 100 units
		// right: x 0 goes to 100, then 100 goes to 200.
		tweenMove.fromPos = tweenMove.target.transform.localPosition;
		tweenMove.toPos = new Vector3(tweenMove.target.transform.localPosition.x + 100,tweenMove.target.transform.localPosition.y,tweenMove.target.transform.localPosition.z);
		tweenMove.worldSpace = false;
		tweenMove.play ();
	}

	public void startNewTweenMove(){
		dotweenMove.fromPos = new Vector3(0f,0f,0f);
		dotweenMove.toPos = new Vector3 (dotweenMove2.target.transform.position.x-1,dotweenMove2.target.transform.position.y+1,dotweenMove.target.transform.position.z);
		dotweenMove.worldSpace = true;
		dotweenMove.play ();
	}

	public void MoveLocalTween(){
		dotweenMove2.toPos = new Vector3(dotweenMove.target.transform.localPosition.x - 100,dotweenMove2.target.transform.localPosition.y,dotweenMove.target.transform.position.z);
		dotweenMove2.worldSpace = false;
		dotweenMove2.repeatReverseBool = true;
		dotweenMove2.easeType = DG.Tweening.Ease.InOutQuad;
		dotweenMove2.play ();
	}

	public void StartTweenScale(){
		tweenScale.fromPos = Vector3.one;
		tweenScale.toPos = Vector3.one * 2;

		tweenScale.play ();
	}

	public void startNewTweenScale(){
		doTweenScale.fromPos = Vector3.one;
		doTweenScale.toPos = Vector3.one * 2;
		doTweenScale.easeType = DG.Tweening.Ease.InOutQuad;
		doTweenScale.repeatReverseBool = true;
		doTweenScale.play ();

	}

	public void startNewRotationTween(){
		Vector3 toVect = new Vector3(0f,0f,359f);
		// The end angle is the current angle plus 359 on z, so a z of 10 gives 369.
		doTweenRotation.fromPos = doTweenRotation.target.transform.eulerAngles;
		doTweenRotation.toPos = doTweenRotation.target.transform.eulerAngles + toVect;
		doTweenRotation.doTween.optionalRotationMode = RotateMode.FastBeyond360;
		doTweenRotation.easeType = DG.Tweening.Ease.InOutQuad;
		doTweenRotation.loopNum = 2;
		doTweenRotation.repeatReverseBool = true;
		doTweenRotation.play ();
	}

	public void startRotationTween(){
		Vector3 toVect = new Vector3(0f,0f,359f);
		// Takes the angles from doTweenRotation's target, which is the same img that this tween
		// rotates.
		tweenRotation.fromPos = doTweenRotation.target.transform.eulerAngles;
		tweenRotation.toPos = doTweenRotation.target.transform.eulerAngles + toVect;
		tweenRotation.play ();
	}

	public void startQueueTween(){
	}

	/// <summary>
	/// Builds a new queue on every call without playing it: scale, a 1 second pause, rotation,
	/// another pause, then a move to 300 units right of go's local x. autoKill false keeps the
	/// queue alive for the resume, playForward and pause methods.
	/// </summary>
	public void startNewQueueTween(){
		dotweenMove2.toPos = new Vector3(dotweenMove.target.transform.localPosition.x + 300,dotweenMove2.target.transform.localPosition.y,dotweenMove.target.transform.position.z);
		dotweenMove2.worldSpace = false;

		doTweenScale.fromPos = Vector3.one;
		doTweenScale.toPos = Vector3.one * 2;

		doTweenQueue = new DortaviaDOTweenQueue(null,1);
		doTweenQueue.autoKill = false;
		doTweenQueue.Append (doTweenScale);
		doTweenQueue.AppendInterval (1f);
		doTweenQueue.Append (doTweenRotation);
		doTweenQueue.AppendInterval (1f);
		doTweenQueue.Append (dotweenMove2);
	}

	public void QueueResume()
	{
		// Does nothing until startNewQueueTween has run, since the queue is null before that.
		doTweenQueue?.resume ();
	}

	public void QueueplayForward()
	{
		doTweenQueue?.playForward ();
	}

	public void Queuepause()
	{
		doTweenQueue?.pause ();
	}

	public void startShake() {

		// 随机次数
		shake.vibrato = 10;
		// 摇摆幅度
		shake.toPos = Vector3.one * 40;
		//  随机性 0 - 180
		shake.randomness = 0f;

		shake.fadeOut = true;

		// ShakeType 有震动方向
		shake.shakeType = DortaviaDOTweenShake.ShakeType.Position;

		shake.play ();
	}

	public void startText(){

		
		dortaviaDOTweenText.textStr = val;
		dortaviaDOTweenText.richText = true;
	
		dortaviaDOTweenText.play ();

	}

	// 路径动画
	public void startPath(){
		
		// The first waypoint has z 11, while the rest lie on z 0.
		Vector3[] vArr = new Vector3[]{ 
			new Vector3 (1f, 1f, 11f),
			new Vector3 (-7.442579f, 9.052078f, 0f),
			new Vector3 (0.3282638f, 15.70420f, 0f),
			new Vector3 (-12.06977f, 6.169811f, 0f),
			new Vector3 (-12.06979f, -0.2641964f, 0f),
			new Vector3 (-6.368099f, -4.187376f, 0f)};
		dortaviaDOTweenPath.waypoints = vArr;
		dortaviaDOTweenPath.easeType = Ease.InOutCubic;
		dortaviaDOTweenPath.play ();

	}

	public void stopPath(){
	
		// stop, resume and playForward act on the path tween only.
		dortaviaDOTweenPath.stop ();
	}

	public void resume(){
	
		dortaviaDOTweenPath.resume ();
	}

	public void playForward(){
	
		dortaviaDOTweenPath.playForward ();
	}


}
