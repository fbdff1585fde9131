// Stand-in for UnityEngine's AudioSource (the Unity engine is not available here): nothing is heard; the source
// keeps its play position (in real time, like Unity's audio) and stops after the clip's length unless it loops.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f, time;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			time = 0f;
			isPlaying = clip != null;
		}

		public void Stop()
		{
			time = 0f;
			isPlaying = false;
		}

		void Update()
		{
			if (!isPlaying) return;
			if (clip == null) { Stop(); return; }
			time += Time.unscaledDeltaTime;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}

		void OnDisable() { Stop(); }
	}
}
