// Stand-in for the engine (not rebuilt): the part that runs the scripts frame by frame, and the input,
// time, screen and platform it gives them. The host (examples/Scene) sets the input for the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static bool loaded;

		// Starts again from an empty scene.
		public static void Reset ()
		{
			objects.Clear();
			loaded = false;
		}

		// One frame: Start where due, the bodies moved, Update, OnGUI, and the objects whose Destroy
		// delay has run out removed. The first frame loads the scene.
		public static void Frame ()
		{
			if (!loaded)
			{
				loaded = true;
				foreach (GameObject go in objects.ToArray())
					go.Refresh();
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.enabledNow && !behaviour.started)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
				body.position = new Vector2(body.position.x + body.velocity.x * Time.deltaTime, body.position.y + body.velocity.y * Time.deltaTime);
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.enabledNow && behaviour.started)
					Send(behaviour, "Update");
			}

			GUI.Begin(Input.GetMouseButtonDown(0) ? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) : (Vector2?)null);
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.enabledNow)
					Send(behaviour, "OnGUI");
			}
			foreach (GameObject go in objects.ToArray())
			{
				if ((go.destroyIn -= Time.deltaTime) <= 0f)
					go.Remove();
			}
		}

		private static List<MonoBehaviour> Behaviours ()
		{
			return objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
		}

		// Calls a message by name, whatever its access, where the script has it.
		internal static void Send (MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
				method.Invoke(behaviour, null);
		}
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseButtonDown;
		public static float horizontal;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch (int index)
		{
			return touches[index];
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseButtonDown;
		}

		public static float GetAxis (string axisName)
		{
			return axisName == "Horizontal" ? horizontal : 0f;
		}
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public int fingerId;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended
	}

	public static class Time
	{
		public static float deltaTime
		{
			get { return 0.02f; }
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		WindowsPlayer,
		OSXPlayer,
		Android,
		IPhonePlayer
	}
}
