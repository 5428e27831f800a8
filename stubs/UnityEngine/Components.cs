// Stand-in for the engine (not rebuilt): the components and assets that src/ calls, with only the
// members it calls. Nothing is drawn or heard: they keep their values for the scripts and the host.
using System;

namespace UnityEngine
{
	// An orthographic camera; screen points are pixels counted from the bottom-left corner.
	public class Camera : Component
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return Object.FindObjectOfType<Camera>(); }
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		private float PixelsPerUnit ()
		{
			return Screen.height / (2f * orthographicSize);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x - Screen.width / 2f) / PixelsPerUnit(), centre.y + (position.y - Screen.height / 2f) / PixelsPerUnit(), centre.z + position.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 centre = transform.position;
			return new Vector3((position.x - centre.x) * PixelsPerUnit() + Screen.width / 2f, (position.y - centre.y) * PixelsPerUnit() + Screen.height / 2f, position.z - centre.z);
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint (Vector2 point)
		{
			foreach (Collider2D box in Object.FindObjectsOfType<Collider2D>())
			{
				Vector3 centre = box.transform.position;
				Vector3 scale = box.transform.localScale;
				if (Mathf.Abs(point.x - centre.x) <= box.size.x * scale.x / 2f && Mathf.Abs(point.y - centre.y) <= box.size.y * scale.y / 2f)
					return box;
			}
			return null;
		}
	}

	// A box of the given size around its object's position, scaled by its localScale.
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
	}

	public class Animator : Component
	{
		public string trigger;

		public void SetTrigger (string name)
		{
			trigger = name;
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class GUISkin : Object
	{
	}

	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent (Type type)
		{
			this.type = type;
		}
	}
}
