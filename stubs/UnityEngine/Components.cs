// Stand-in for the Unity engine: the components the scripts use; sounds and animations print.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void Play() { Console.WriteLine("sound " + gameObject.name + " play"); }
		public void Pause() { Console.WriteLine("sound " + gameObject.name + " pause"); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
	}

	public class Animation : Behaviour
	{
		public void Play() { Console.WriteLine("animation " + gameObject.name); }
		public void Play(string animation) { Console.WriteLine("animation " + gameObject.name + " " + animation); }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Color color;
		public Rect pixelInset;
	}

	// Screen and world points are the same here.
	public class Camera : Behaviour
	{
		public static readonly Camera main = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		// Finds the active collider whose unit box around its object holds the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			foreach (GameObject o in Host.objects)
			{
				Collider2D c = o.GetComponent<Collider2D>();
				Vector3 p = o.transform.position;
				// The direction is ignored and the first match in Host.objects order wins, whereas
				// Unity casts along the direction and reports the nearest collider hit.
				if ((object)c != null && o.activeInHierarchy && Math.Abs(p.x - origin.x) <= 0.5f && Math.Abs(p.y - origin.y) <= 0.5f)
				{
					hit.collider = c;
					return hit;
				}
			}
			return hit;
		}
	}
}
