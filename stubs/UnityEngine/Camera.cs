// Stand-in for UnityEngine.Camera: a camera's settings and the real projection math between world, viewport and
// screen points, from its transform and the fixed screen (Screen). Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The projection math turns world points into the camera's local space through its transform,
	/// scales them by the half-height and aspect, and offsets them by rect into pixels of Screen or
	/// the target texture; the screen-to-world methods run those steps backwards.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool orthographic;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		float fixedAspect = -1f;
		Matrix4x4? customProjection;

		// The level's main camera; a blank one where the level holds none that the game made (GameObject.FindWithTag).
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera") ?? GameObject.FindWithTag("MainCamera").camera; } }

		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				return EngineHost.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Camera>())
					.Where(c => c && c.enabled).OrderBy(c => c.depth).ToArray();
			}
		}

		public float fov
		{
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		public int pixelWidth { get { return (int)(rect.width * (targetTexture != null ? targetTexture.width : Screen.width)); } }
		public int pixelHeight { get { return (int)(rect.height * (targetTexture != null ? targetTexture.height : Screen.height)); } }

		public float aspect
		{
			get { return fixedAspect > 0f ? fixedAspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
			set { fixedAspect = value; }
		}

		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ?? Perspective(); }
			set { customProjection = value; }
		}

		// The projection Unity computes from the settings (OpenGL convention).
		Matrix4x4 Perspective()
		{
			float n = nearClipPlane, f = farClipPlane, h = 1f / HalfHeight(1f);
			Matrix4x4 m = new Matrix4x4 { m00 = h / aspect, m11 = h, m22 = -(f + n) / (f - n), m23 = -2f * f * n / (f - n), m32 = -1f };
			if (orthographic)
				m = new Matrix4x4 { m00 = h / aspect, m11 = h, m22 = -2f / (f - n), m23 = -(f + n) / (f - n), m33 = 1f };
			return m;
		}

		public void ResetProjectionMatrix() { customProjection = null; }

		public void CopyFrom(Camera other)
		{
			CopyFields(other, this, new System.Collections.Generic.Dictionary<Object, Object>());
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		// Half the height of the view at a distance in front of the camera.
		float HalfHeight(float distance) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z), w = h * aspect;
			return new Vector3(0.5f + local.x / (2f * w), 0.5f + local.y / (2f * h), local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			float x0 = rect.x * pixelWidth / rect.width, y0 = rect.y * pixelHeight / rect.height;
			return new Vector3(x0 + position.x * pixelWidth, y0 + position.y * pixelHeight, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			float x0 = rect.x * pixelWidth / rect.width, y0 = rect.y * pixelHeight / rect.height;
			return new Vector3((position.x - x0) / pixelWidth, (position.y - y0) / pixelHeight, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : (origin - transform.position).normalized);
		}
	}
}
