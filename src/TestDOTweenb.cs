/*
 * Test component that builds a new Bezier tween on go and plays it each time onClickHandler runs.
 */
using UnityEngine;
using DG.Tweening;

public class TestDOTweenb : MonoBehaviour {


	public GameObject go;

	private DortaviaDOTweenPath doTweenPath;

	private DortaviaDOTweenBezier2D doTweenBezier2D;

	private DortaviaDOTweenMove move;

	private Vector3[] waypoints = new Vector3[]{
		new Vector3 (0.3017115f, -1.010347f, -1.116585f),
		new Vector3 (-2.870375f, 1.133634f, -0.4198494f),
		new Vector3 (-1.673795f, 3.947624f, 0.5975122f), 
		new Vector3 (1.748103f, 4.543174f,0.8736525f)};

	// Use this for initialization
	void Start () {
		
	}

	public void onClickHandler(){
		
		doTweenBezier2D = new DortaviaDOTweenBezier2D (go,1f);
		// p0, p1 and p2 share one point, so only p3 differs from it.
		doTweenBezier2D.p0 = new Vector3 (0.4377452f, 0.6434721f, 0f);
		doTweenBezier2D.p1 = new Vector3 (0.4377452f, 0.6434721f, 0f);
		doTweenBezier2D.p2 = new Vector3 (0.4377452f, 0.6434721f, 0f);
		doTweenBezier2D.p3 = new Vector3 (-0.085f, 0.65f, 0f);

		doTweenBezier2D.play();
		

	}

	void Update () {
		
	}
}
