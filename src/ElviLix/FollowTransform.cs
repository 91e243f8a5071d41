/*
 * Keeps this object glued to a target's world position and rotation each frame.
 */
using UnityEngine;

namespace ElviLix.SkinnedMeshCombinerMisc
{
	public class FollowTransform : MonoBehaviour
	{
		public Transform target;

		/// <summary>
		/// LateUpdate runs after all Update calls, so the target's movement for this frame is
		/// already applied.
		/// </summary>
		void LateUpdate ()
		{
			if (target != null) {
				transform.position = target.position;
				transform.rotation = target.rotation;
			}
		}
	}
}
