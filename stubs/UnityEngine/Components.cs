// Stand-in for the Unity engine (UnityEngine): cameras, 2D colliders and raycasts, renderers, text meshes, audio and animators.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float farClipPlane = 1000;

		public static Camera main => (Camera)Host.components.Find(c => c is Camera cam && cam.enabledFlag && c.tag == "MainCamera" && c.go.activeInHierarchy);

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>
		/// Always maps as an orthographic camera with no rotation, whatever the orthographic field
		/// holds; Unity uses the camera's real projection and rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize * 2;
			return new Vector3(p.x + (position.x / Screen.width - 0.5f) * h * aspect, p.y + (position.y / Screen.height - 0.5f) * h, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize * 2;
			return new Vector3(((position.x - p.x) / (h * aspect) + 0.5f) * Screen.width, ((position.y - p.y) / h + 0.5f) * Screen.height, position.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 world = ScreenToWorldPoint(position);
			return new Ray(new Vector3(world.x, world.y, transform.position.z), Vector3.forward);
		}
	}

	public class Collider : Component { }

	public class Collider2D : Component
	{
		public bool enabled = true;

		public Bounds bounds
		{
			get
			{
				Vector3 p = transform.position, s = transform.lossyScale;
				Vector2 size = this is BoxCollider2D box ? box.size : Vector2.zero;
				return new Bounds(p, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>
		/// Only checks whether origin lies inside a collider's bounds and ignores direction; Unity
		/// casts along direction.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D best = null;
			float bestZ = 0;
			foreach (Component c in Host.components)
			{
				if (!(c is Collider2D col) || !col.enabled || c.destroyed || !c.go.activeInHierarchy) continue;
				Bounds b = col.bounds;
				if (origin.x < b.min.x || origin.x > b.max.x || origin.y < b.min.y || origin.y > b.max.y) continue;
				float z = c.transform.position.z;
				if (best == null || z < bestZ)
				{
					best = col;
					bestZ = z;
				}
			}
			return new RaycastHit2D { collider = best };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class MeshRenderer : Renderer { }

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class AudioSource : Behaviour
	{
		public bool loop, mute, playOnAwake = true;
		public float volume = 1;
		/// <summary>
		/// Only logs the clip name; Unity creates a temporary audio source that plays the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip != null) Debug.Log("sound: " + clip.name);
		}
	}

	public sealed class Animator : Behaviour
	{
		// No animation runs here: the scripts only set the state.
		public void SetBool(string name, bool value) { }
	}
}
