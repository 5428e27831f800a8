// The engine's part: builds the scene of shared/scene.md, runs its frames and takes commands (README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
	/// <summary>
	/// Chapter roots in the order Build makes them. Page() and Control's field loop walk this list,
	/// and Start clears it so a rebuilt scene keeps no transform of the removed one.
	/// </summary>
	private static List<Transform> chapters = new List<Transform>();

	/// <summary>
	/// Prints the first frame's report, then runs one command per input line until input ends;
	/// every report already ends its own lines.
	/// </summary>
	public static void Main (string[] args)
	{
		Console.Write(Start(args));
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	// Builds the scene anew and runs its first frame.
	public static string Start (params string[] args)
	{
		// The first argument is WIDTHxHEIGHT: "1024x768" gives width 1024 and height 768. A size
		// without an 'x' leaves size[1] out of range, and a non-number makes int.Parse throw, both
		// before anything is built.
		string[] size = (args.Length > 0 ? args[0] : "1280x720").Split('x');
		Screen.width = int.Parse(size[0]);
		Screen.height = int.Parse(size[1]);
		// Enum.Parse is case-sensitive here, so the name must match a RuntimePlatform member
		// exactly or it throws. Click reads this value.
		Application.platform = args.Length > 1 ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[1]) : RuntimePlatform.LinuxPlayer;
		Engine.Reset();
		chapters.Clear();
		Build();
		// At 0.02 s a frame, this runs exactly one frame. That frame loads the scene and runs
		// Start, Update and OnGUI, so the report holds the first GUI and the sounds it started.
		return Run("wait 0.02");
	}

	private static void Build ()
	{
		// At a height of 720, orthographic size 5 gives 720 / (2 × 5) = 72 pixels per world unit,
		// the scale that turns every tap and arrow position below into pixels.
		Add("Main Camera", null, 0f, 0f, -10f).AddComponent<Camera>().orthographicSize = 5f;
		// Each clip is a bare asset named after its audio ID, the name AudioController.Play
		// matches. Music holds background and solo; SFX holds click, click2 and sfx_up.
		Add("AudioController", null, 0f, 0f, 0f).AddComponent<AudioController>().categories = new AudioCategory[] { Category("Music", "background solo"), Category("SFX", "click click2 sfx_up") };
		Add("SoundManager", null, 0f, 0f, 0f).AddComponent<SoundManager>();

		GameObject video = Add("Video", null, 0f, 0.5f, 5f);
		video.transform.localScale = new Vector3(2f, 1f, 1f);
		VideoControl player = video.AddComponent<VideoControl>();
		player.iconPlay = Named<Texture2D>("play");
		player.iconStop = Named<Texture2D>("stop");
		player.iconPause = Named<Texture2D>("pause");
		player.iconFullScreen = Named<Texture2D>("fullscreen");
		player.skin = Named<GUISkin>("skinVideo");
		// OverlapPoint scales this 4 × 4.5 box by the localScale set above, so the player covers 8
		// × 4.5 units around (0, 0.5).
		Box(video, 4f, 4.5f);

		// Homepage has no pages, so Home becomes its child 0 and Page() reports Homepage/Home
		// while Home is active.
		Transform home = Add("Home", Chapter("Homepage", 0, false), 0f, 0f, 0f).transform;
		home.gameObject.SetActive(false);
		// tap Play hits this box only while Home is active. At (0, −3) it lands on screen point
		// (640, 144) on 1280×720.
		Box(Add("Play", home, 0f, -3f, 0f), 3f, 1f);
		ResolutionControl title = Add("Title", home, 0f, 3f, 0f).AddComponent<ResolutionControl>();
		title.direction = 1;
		title.isNormalSize = true;
		GameObject dragon = Add("Dragon", home, 6f, -3f, -1.5f);
		dragon.AddComponent<Rigidbody2D>();
		dragon.AddComponent<Animator>();
		dragon.AddComponent<AnimationControl>();

		// With arrows and three pages, page 1 gets only page_next, page 2 gets both, and page 3
		// gets only page_prev.
		Chapter("Presentation", 3, true);
		Movie(Chapter("Trailer", 1, false).GetChild(0), video, "trailer.ogv");
		Transform pilot = Chapter("Pilot", 2, true);
		Movie(pilot.GetChild(0), video, "pilot1.ogv");
		Movie(pilot.GetChild(1), video, "pilot2.ogv");
		Chapter("Storyboard", 2, true);
		GameObject text = Add("SynopsisText", Chapter("Synopsis", 1, false).GetChild(0), 0f, 0f, 0f);
		text.AddComponent<TextMesh>();
		TextAsset story = Named<TextAsset>("synopsis");
		// The synopsis test expects the TextMesh to show a line break where the word NEWLINE
		// stands.
		story.text = "Long ago,NEWLINEa dragon lived in the clouds.";
		text.AddComponent<TextControl>().newText = story;
		Movie(Chapter("Animatic", 1, false).GetChild(0), video, "animatic.ogv");
		Chapter("Contacts", 1, false);

		// The loop below lowercases each chapter name to find its field, so Homepage sets
		// homepage. GetField is case-sensitive and sees only public instance fields; a name with
		// no such field gives null, SetValue throws, and Build stops there.
		Control control = Add("Control", null, 0f, 0f, 0f).AddComponent<Control>();
		control.video = video;
		// Each chapter goes to the field of its name.
		foreach (Transform chapter in chapters)
			typeof(Control).GetField(chapter.name.ToLower()).SetValue(control, chapter);
		control.skinLeft = Named<GUISkin>("skinLeft");
		control.skinRight = Named<GUISkin>("skinRight");
		control.iconClose = Named<Texture2D>("close");
		control.leftIcon = Named<Texture2D>("menu");
		control.rightIcon = Named<Texture2D>("settings");
		control.leftMenu = Named<Texture2D>("menuBackground");
		control.rightMenu = Named<Texture2D>("settingsBackground");
		// The eight icons follow the chapters' order, Homepage to Contacts. The GUI keys each
		// drawn button by its texture name, so "press menu_pilot" finds the button drawn with that
		// texture.
		control.menuIcon = Textures("menu_homepage menu_presentation menu_trailer menu_pilot menu_storyboard menu_synopsis menu_animatic menu_contacts");
		control.settingsIcon = Textures("sfx_on sfx_off music_on music_off sfx_title_on sfx_title_off music_title_on music_title_off");

		// The two templates are left inactive, so FindObjectsOfType and the engine's Refresh skip
		// them and their scripts stay asleep. Copies made from them are active and are named
		// Cloud1(Clone) or Cloud2(Clone).
		Rigidbody2D[] prefabs = new Rigidbody2D[2];
		for (int i = 0; i < prefabs.Length; i++)
		{
			GameObject cloud = Add("Cloud" + (i + 1), null, 0f, 0f, 0f);
			prefabs[i] = cloud.AddComponent<Rigidbody2D>();
			cloud.AddComponent<Cloud>();
			cloud.SetActive(false);
		}
		CloudControl clouds = Add("Clouds", null, -12f, 0f, 3f).AddComponent<CloudControl>();
		clouds.clouds = prefabs;
		clouds.minHeight = 1;
		clouds.maxHeight = 5;
	}

	/// <summary>
	/// Transform.position here is a world position that no parent offsets, so x, y and z are
	/// absolute even for children. The GameObject constructor has already added the object to
	/// Engine.objects.
	/// </summary>
	private static GameObject Add (string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	private static void Box (GameObject go, float width, float height)
	{
		go.AddComponent<Collider2D>().size = new Vector2(width, height);
	}

	// Pages are named after the chapter and start inactive; arrows go where a neighbour page exists.
	private static Transform Chapter (string name, int pages, bool arrows)
	{
		// Pages are numbered from 1 after the chapter name, e.g. Pilot1 and Pilot2, and 0 pages
		// leaves an empty root. The arrows at x ±7.5, y −4 land at screen x 100 and 1180, y 72 on
		// 1280×720: 640 ± 7.5 × 72, and 360 − 4 × 72.
		Transform chapter = Add(name, null, 0f, 0f, 0f).transform;
		chapters.Add(chapter);
		for (int i = 1; i <= pages; i++)
		{
			Transform page = Add(name + i, chapter, 0f, 0f, 0f).transform;
			page.gameObject.SetActive(false);
			if (arrows && i > 1)
				Box(Add("page_prev", page, -7.5f, -4f, 0f), 1f, 1f);
			if (arrows && i < pages)
				Box(Add("page_next", page, 7.5f, -4f, 0f), 1f, 1f);
		}
		return chapter;
	}

	private static void Movie (Transform page, GameObject video, string file)
	{
		ChangeVideo change = page.gameObject.AddComponent<ChangeVideo>();
		change.video = video;
		change.name = file;
	}

	private static AudioCategory Category (string name, string ids)
	{
		AudioCategory category = new AudioCategory();
		category.Name = name;
		category.Volume = 1f;
		category.clips = Array.ConvertAll(ids.Split(' '), id => Named<AudioClip>(id));
		return category;
	}

	private static Texture2D[] Textures (string names)
	{
		return Array.ConvertAll(names.Split(' '), name => Named<Texture2D>(name));
	}

	/// <summary>
	/// The asset carries only its name. It is not a GameObject, so it never enters Engine.objects.
	/// </summary>
	private static T Named<T> (string name) where T : Object, new()
	{
		T asset = new T();
		asset.name = name;
		return asset;
	}

	// Runs one command, then tells the page shown, what the GUI drew in the last frame and the
	// sounds started.
	public static string Run (string line)
	{
		// Extra spaces are dropped, so "wait   1" works. A blank line returns an empty report and
		// runs no frame.
		string[] word = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0)
			return "";
		// The sources active before the command; those active afterwards but not in this set are
		// reported as sounds started.
		AudioSource[] before = Object.FindObjectsOfType<AudioSource>();
		string text;
		try
		{
			text = Do(word);
		}
		catch (Exception e)
		{
			// A failure becomes one report line, and the page and GUI lines still follow. For a
			// method called through reflection, InnerException carries the script's own message
			// instead of the TargetInvocationException. A missing word, e.g. "press" alone, fails
			// here with an index out of range.
			text = "cannot run " + line + ": " + (e.InnerException ?? e).Message + "\n";
		}
		text += "page: " + Page() + "\n";
		// GUI.drawn is cleared as each frame's OnGUI pass begins, so only the last frame is
		// listed, each entry as (x, y, width, height) from the top-left corner.
		foreach (KeyValuePair<string, Rect> drawn in GUI.drawn)
			text += drawn.Key + " " + drawn.Value + "\n";
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>().Except(before))
			text += "sound " + source.name + " volume " + source.volume + "\n";
		return text;
	}

	private static string Do (string[] word)
	{
		switch (word[0])
		{
			// Takes the first button drawn with that texture and clicks its centre, flipping y for
			// the bottom-left screen point. On a 720-high screen, rect (10, 20, 100, 50) becomes
			// (60, 675).
			case "press":
				foreach (KeyValuePair<string, Rect> drawn in GUI.drawn)
				{
					if (drawn.Key == "button " + word[1])
					{
						Click(drawn.Value.x + drawn.Value.width / 2f, Screen.height - drawn.Value.y - drawn.Value.height / 2f);
						return "";
					}
				}
				return "no button " + word[1] + " was drawn\n";
			case "tap":
				// The first active object of that name in creation order; same-named arrows on
				// inactive pages are passed over.
				GameObject target = Engine.objects.FirstOrDefault(o => o.name == word[1] && o.activeInHierarchy);
				if (target == null)
					return "no active object " + word[1] + "\n";
				Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
				Click(point.x, point.y);
				return "";
			case "key":
				if (word[1] != "right" && word[1] != "left")
					return "unknown key " + word[1] + "\n";
				// "key right 1" holds the axis at 1 for 50 frames, then sets it back to 0.
				Input.horizontal = word[1] == "right" ? 1f : -1f;
				Frames(word[2]);
				Input.horizontal = 0f;
				return "";
			case "swipe":
				// Each swipe is three frames of one touch from the centre. On 1280×720, "swipe
				// -300" begins at (640, 360) and moves and ends at (340, 360).
				float x = Screen.width / 2f;
				float y = Screen.height / 2f;
				Finger(TouchPhase.Began, x, y);
				Finger(TouchPhase.Moved, x + float.Parse(word[1]), y);
				Finger(TouchPhase.Ended, x + float.Parse(word[1]), y);
				return "";
			case "wait":
				Frames(word[1]);
				return "";
			case "send":
				return Send(word);
			case "show":
				return Show(word[1]);
		}
		return "unknown command " + word[0] + "\n";
	}

	private static void Frames (string seconds)
	{
		// The seconds are divided by the 0.02 s frame and rounded half to even. "1" runs 50
		// frames; "0.01" gives 0.5 and runs none, and a negative time also runs none.
		int frames = (int)Math.Round(float.Parse(seconds) / Time.deltaTime);
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	// Pressed for a frame and let go for one; on a phone the click is a one-finger touch, which the
	// GUI gets as a click too.
	private static void Click (float x, float y)
	{
		// A click takes two frames. The mouse flag is up only in the first, whose OnGUI gets the
		// click. On Android and iPhone a touch at the same point comes with both frames; elsewhere
		// those frames see no touch.
		bool touch = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.mouseButtonDown = true;
		Finger(TouchPhase.Began, x, y, touch);
		Input.mouseButtonDown = false;
		Finger(TouchPhase.Ended, x, y, touch);
	}

	/// <summary>
	/// Runs one frame with the touch in Input.touches only during that frame; down false runs the
	/// frame with no touch.
	/// </summary>
	private static void Finger (TouchPhase phase, float x, float y, bool down = true)
	{
		Touch touch = new Touch();
		touch.phase = phase;
		touch.position = new Vector2(x, y);
		Input.touches = down ? new Touch[] { touch } : new Touch[0];
		Engine.Frame();
		Input.touches = new Touch[0];
	}

	// Calls a public method of the object's components, as an event of the scene does.
	private static string Send (string[] word)
	{
		// Unlike tap, this takes the first object of the name whether active or not. The method is
		// called on every component that has a public instance method of that name. A fourth word
		// is converted to the first parameter's type, and any later words are ignored. Overloads
		// of the name make GetMethod throw, which Run reports.
		GameObject target = Engine.objects.FirstOrDefault(o => o.name == word[1]);
		bool sent = false;
		foreach (Component component in target == null ? new Component[0] : target.GetComponents<Component>())
		{
			MethodInfo method = component.GetType().GetMethod(word[2], BindingFlags.Public | BindingFlags.Instance);
			if (method == null)
				continue;
			method.Invoke(component, word.Length > 3 ? new object[] { Convert.ChangeType(word[3], method.GetParameters()[0].ParameterType) } : null);
			sent = true;
		}
		return sent ? "" : "no method " + word[2] + " on an object " + word[1] + "\n";
	}

	/// <summary>
	/// Lists every object of that name, active or not. For each component only the public fields
	/// and properties declared on its own class appear, so inherited ones such as name are left
	/// out.
	/// </summary>
	private static string Show (string name)
	{
		string text = "";
		foreach (GameObject go in Engine.objects.Where(o => o.name == name))
		{
			text += go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", scale " + go.transform.localScale + "\n";
			foreach (Component component in go.GetComponents<Component>())
			{
				text += "  " + component.GetType().Name + ":";
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					text += " " + field.Name + " " + field.GetValue(component) + ";";
				foreach (PropertyInfo property in component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					text += " " + property.Name + " " + property.GetValue(component) + ";";
				text += "\n";
			}
		}
		return text == "" ? "no object " + name + "\n" : text;
	}

	/// <summary>
	/// Returns the first chapter in build order that has a page with its own active flag set; the
	/// chapter's own state is not checked.
	/// </summary>
	private static string Page ()
	{
		foreach (Transform chapter in chapters)
		{
			for (int i = 0; i < chapter.childCount; i++)
			{
				if (chapter.GetChild(i).gameObject.activeSelf)
					return chapter.name + "/" + chapter.GetChild(i).name;
			}
		}
		return "none";
	}
}
