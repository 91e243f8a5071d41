// Stand-in for the locally modified RogoDigital LipSync Pro plug-in: plays lip data given as text against a clip.
using UnityEngine;

namespace RogoDigital.Lipsync
{
	public class LipSync : MonoBehaviour
	{
		public AudioSource audioSource;
		public string lipData;
		public AudioClip clip;
		public bool IsPlaying { get; private set; }

		public void Play (string data, AudioClip clip, float delay)
		{
			lipData = data;
			this.clip = clip;
			IsPlaying = true;
		}

		public void Stop (bool stopAudio)
		{
			IsPlaying = false;
			if (stopAudio && audioSource != null) {
				audioSource.Stop ();
			}
		}
	}

	public class TransformAnimationCurve
	{
		public static float minThresold;
	}
}
