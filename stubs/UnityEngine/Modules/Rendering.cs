// Stand-in for UnityEngine's Renderer, SpriteRenderer and ParticleSystem (the Unity engine is not available
// here): nothing is drawn; the components keep what they would draw and whether they are playing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;

		public bool isPlaying { get; private set; }

		// Like Unity, Play and Stop also act on the particle systems of the children.
		public void Play(bool withChildren = true) { Set(true, withChildren); }
		public void Stop(bool withChildren = true) { Set(false, withChildren); }

		void Set(bool playing, bool withChildren)
		{
			if (!withChildren) { isPlaying = playing; return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = playing;
		}
	}
}
