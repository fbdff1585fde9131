// Stand-in for UnityEngine's Camera and RectTransformUtility (the Unity engine is not available here): nothing
// is rendered; the conversions are an orthographic projection from the camera's transform onto Screen.width x
// Screen.height pixels.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, nearClipPlane = 0.3f;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) {
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		float unitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		// z is the distance in front of the camera, as in Unity.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float u = unitsPerPixel;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) * u, (position.y - Screen.height / 2f) * u, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float u = unitsPerPixel;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / u + Screen.width / 2f, local.y / u + Screen.height / 2f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}

	public static class RectTransformUtility
	{
		// Without a camera (a screen-space overlay canvas) world and screen points are the same.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			Vector3 p = cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
			return new Vector2(p.x, p.y);
		}
	}
}
