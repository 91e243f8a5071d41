/*
 * Subclass of Unity's ScrollRect that adds no behaviour.
 */
using UnityEngine.UI;

public class DortaviaScrollRectSimple : ScrollRect
{
}
