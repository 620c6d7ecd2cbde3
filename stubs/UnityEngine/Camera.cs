// Stand-in for UnityEngine.Camera: an orthographic view centred on its position; main is the one tagged "MainCamera".
using UnityEngine.StandIn;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		/// <summary>
		/// Defaults to orthographic in this stub, while a camera added in Unity starts with a
		/// perspective projection.
		/// </summary>
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask { get; set; } = -1;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera camera = go.GetComponent<Camera>();
						if (camera != null && camera.enabled)
						{
							return camera;
						}
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }

		private float HalfHeight { get { return orthographicSize; } }
		private float HalfWidth { get { return orthographicSize * aspect; } }

		/// <summary>
		/// Always maps orthographically around the position, ignoring rotation, fieldOfView and the
		/// orthographic flag, whereas Unity uses the camera's full projection.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 aPosition)
		{
			Vector3 p = transform.position;
			return new Vector3((aPosition.x - p.x) / (2f * HalfWidth) + 0.5f, (aPosition.y - p.y) / (2f * HalfHeight) + 0.5f, aPosition.z - p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 aPosition)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (aPosition.x - 0.5f) * 2f * HalfWidth, p.y + (aPosition.y - 0.5f) * 2f * HalfHeight, p.z + aPosition.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 aPosition)
		{
			Vector3 v = WorldToViewportPoint(aPosition);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 aPosition)
		{
			return ViewportToWorldPoint(new Vector3(aPosition.x / pixelWidth, aPosition.y / pixelHeight, aPosition.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 aPosition) { return new Vector3(aPosition.x / pixelWidth, aPosition.y / pixelHeight, aPosition.z); }
		public Vector3 ViewportToScreenPoint(Vector3 aPosition) { return new Vector3(aPosition.x * pixelWidth, aPosition.y * pixelHeight, aPosition.z); }

		// The visible world rectangle (bottom left, size).
		internal Rect WorldView
		{
			get
			{
				Vector3 p = transform.position;
				return new Rect(p.x - HalfWidth, p.y - HalfHeight, 2f * HalfWidth, 2f * HalfHeight);
			}
		}

		/// <summary>
		/// Draws nothing in this stub, while Unity renders the camera's view.
		/// </summary>
		public void Render() { }
	}
}
