/*
 * Holds a lazily created singleton and a click flag. onFrame sets _buttonClick back to true and
 * forwards left mouse down and up as app events. buttonClick clears the flag until the next
 * onFrame.
 */
using UnityEngine;

public class DortaviaInputManager
{
	public enum Dir
	{
		Right,
		Left,
		Top,
		Bottom
	}

	private static DortaviaInputManager instance;
	public static bool _buttonClick = true;
	public bool enabled = true;

	public static DortaviaInputManager Instance ()
	{
		if (instance == null) {
			instance = new DortaviaInputManager ();
		}
		return instance;
	}

	public static void buttonClick ()
	{
		_buttonClick = false;
	}

	public static void onFrame ()
	{
		_buttonClick = true;
		if (Input.GetMouseButtonDown (0)) {
			// DortaviaCore.game must be set before onFrame runs.
			DortaviaCore.game.sendAppEvent (DortaviaEventEnum.stageLeftMouseDownEvent);
		}
		if (Input.GetMouseButtonUp (0)) {
			DortaviaCore.game.sendAppEvent (DortaviaEventEnum.stageLeftMouseUpEvent);
		}
	}
}
