/*
 * Shows one page at a time out of several chapters, where each chapter is a Transform and its
 * children are its pages. Every page change goes through SwitchPage, which hides currentPage and
 * activates a child of currentChapter. numberPage and countPage are shared by the four inputs:
 * taps on named 2D colliders, horizontal swipes, the keyboard Horizontal axis with a repeat delay,
 * and an IMGUI chapter menu. A settings window, offered only on the homepage chapter, mutes or
 * unmutes music and SFX through the SoundManager singleton. The menu and settings windows are
 * never open together.
 */
using UnityEngine;

public class Control : MonoBehaviour {
	public GameObject video;
	public Transform presentation;
	public Transform homepage;
	public Transform trailer;
	public Transform pilot;
	public Transform storyboard;
	public Transform synopsis;
	public Transform animatic;
	public Transform contacts;

	/// <summary>
	/// The single active page, which SwitchPage deactivates before activating the next one, so
	/// Start must set it before any switch happens.
	/// </summary>
	private Transform currentPage;
	private Transform currentChapter;
	/// <summary>
	/// Set to currentChapter.childCount by SwitchChapter. Swipe and keyboard keep numberPage within
	/// 0 to countPage-1.
	/// </summary>
	private int countPage = 1;
	private int numberPage;
	/// <summary>
	/// Gate for keyboard paging: a step closes it and sets timerDown to delayPressing, and
	/// StartTimer reopens it once the timer runs out.
	/// </summary>
	private bool isSwitch = true;
	private float timerDown;
	private float delayPressing = 0.5f;

	private Vector2 startPositionTouch;
	private bool isSwipe;
	/// <summary>
	/// Horizontal drag, in screen pixels, needed before a swipe turns a page.
	/// </summary>
	private float distanceSwipe = 200f;

	public GUISkin skinLeft;
	public GUISkin skinRight;
	/// <summary>
	/// Opening either window clears the other flag, so only one of them is drawn.
	/// </summary>
	private bool isMenu;
	private bool isSettings;

	private float menuHeight;
	private float menuWidth;
	private float menuItemHeight;
	private float menuItemWidth;
	private float indentByWidth;

	public Texture2D iconClose;
	public Texture2D leftIcon;
	public Texture2D rightIcon;
	public Texture2D leftMenu;
	public Texture2D rightMenu;
	public Texture2D[] menuIcon;
	public Texture2D[] settingsIcon;

	private Texture2D iconSFX;
	private Texture2D iconMusic;
	private Texture2D titleMusic;
	private Texture2D titleSFX;
	
	private bool isMusic = true;
	private bool isSFX = true;
	private RuntimePlatform platform;
	
	private void Awake()
	{
		platform = Application.platform;

		// Pixel sizes are fixed at startup. At 1920x1080: menu 633.6x864, item 506.88x86.4, indent
		// 63.36.
		menuHeight = Screen.height * 0.8f;
		menuWidth = Screen.width * 0.33f;
		menuItemHeight = menuHeight * 0.1f;
		menuItemWidth = menuWidth * 0.8f;
		indentByWidth = menuWidth * 0.1f;
	}

	// Use this for initialization
	private void Start()
	{
		// numberPage starts at 0 and countPage at 1, so swipe and keyboard cannot move until
		// SwitchChapter sets the real page count.
		currentChapter = homepage;
		currentPage = homepage.GetChild(0);
		currentPage.gameObject.SetActive(true);
	}

	private void OnGUI()
	{
		GUI.skin = skinLeft;
		
		// Hidden while the menu is open or the video is fullscreen. The negative x puts part of
		// the button off the left edge.
		if (!isMenu && !video.GetComponent<VideoControl>().IsFullScreen())
		{
			if (GUI.Button(new Rect(-Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.15f, Screen.height * 0.2f), leftIcon))
			{
				isMenu = true;
				isSettings = false;
			}
		}

		if (isMenu)
		{ 
			// Window ids 1, 2 and VideoControl's 5 differ, so IMGUI keeps the windows apart. Rects
			// inside MenuGUI are relative to this window.
			GUI.Window(2, new Rect (0, Screen.height * 0.04f, menuWidth, menuHeight), MenuGUI, "");
		}
		
		// Compares the chapter GameObject's name, so the settings button appears only on the
		// chapter named "Homepage".
		if (currentChapter.name == "Homepage")
		{ 
			GUI.skin = skinRight;

			if (!isSettings)
			{
				if (GUI.Button(new Rect(Screen.width - Screen.width * 0.1f, Screen.height * 0.05f, Screen.width * 0.15f, Screen.height * 0.2f), rightIcon))
				{
					isSettings = true;
					isMenu = false;
				}
			}
		}
		
		if (isSettings)
		{
			GUI.Window(1, new Rect (Screen.width - menuWidth, Screen.height * 0.05f, menuWidth, menuHeight), SettingsGUI, "");
		}
	}

	private void MenuGUI (int windowID)
	{
		if (GUI.Button(new Rect(menuWidth * 0.74f, menuItemHeight * 0.8f, menuWidth * 0.1f, menuItemHeight), iconClose))
		{
			isMenu = false;
		}
		
		// Rows start at 1.2 item heights and step by 0.7. menuIcon needs at least 8 textures,
		// whose order matches the chapters below.
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 1.2f, menuItemWidth, menuItemHeight), menuIcon[0]))
		{
			SwitchChapter(homepage);
		}

		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 1.9f, menuItemWidth, menuItemHeight), menuIcon[1]))
		{
			SwitchChapter(presentation);
		}
		
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 2.6f, menuItemWidth, menuItemHeight), menuIcon[2]))
		{
			SwitchChapter(trailer);
		}
		
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 3.3f, menuItemWidth, menuItemHeight), menuIcon[3]))
		{
			SwitchChapter(pilot);
		}
		
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 4f, menuItemWidth, menuItemHeight), menuIcon[4]))
		{
			SwitchChapter(storyboard);
		}
		
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 4.7f, menuItemWidth, menuItemHeight), menuIcon[5]))
		{
			SwitchChapter(synopsis);
		}
		
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 5.4f, menuItemWidth, menuItemHeight), menuIcon[6]))
		{
			SwitchChapter(animatic);
		}
		
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 6.1f, menuItemWidth, menuItemHeight), menuIcon[7]))
		{
			SwitchChapter(contacts);
		}
	}
	
	private void SettingsGUI (int windowID)
	{
		// Icons are rebuilt from the flags on every GUI pass, so a toggle shows on the next pass.
		SetGUI_SFX();
		SetGUI_Music();

		if (GUI.Button(new Rect(menuWidth * 0.15f, menuItemHeight * 0.8f, menuWidth * 0.1f, menuItemHeight), iconClose))
		{
			isSettings = false;
		}

		GUI.Label(new Rect(indentByWidth, menuItemHeight * 2f, menuItemWidth, menuItemHeight), titleMusic);
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 3f, menuItemWidth, menuItemHeight), iconMusic))
		{
			ChangeGUI_Music();
		}
		
		GUI.Label(new Rect(indentByWidth, menuItemHeight * 5f, menuItemWidth, menuItemHeight), titleSFX);
		if (GUI.Button(new Rect(indentByWidth, menuItemHeight * 6f, menuItemWidth, menuItemHeight), iconSFX))
		{
			ChangeGUI_SFX();
		}
	}

	/// <summary>
	/// settingsIcon needs 8 entries: 0/1 SFX icon on/off, 2/3 music icon on/off, 4/5 SFX title, 6/7
	/// music title.
	/// </summary>
	private void SetGUI_SFX()
	{
		if (isSFX)
		{
			iconSFX = settingsIcon[0];
			titleSFX = settingsIcon[4];
		}
		else
		{
			iconSFX = settingsIcon[1];
			titleSFX = settingsIcon[5];
		}
	}

	/// <summary>
	/// Unmuting sets the Music category to a fixed 1, not to its earlier volume.
	/// </summary>
	private void ChangeGUI_Music()
	{
		if (isMusic)
		{
			isMusic = false;
			SoundManager.Instance.SetMusicVolume(0f);
		}
		else
		{
			isMusic = true;
			SoundManager.Instance.SetMusicVolume(1f);
		}
	}
	
	private void SetGUI_Music()
	{
		if (isMusic)
		{
			iconMusic = settingsIcon[2];
			titleMusic = settingsIcon[6];
		}
		else
		{
			iconMusic = settingsIcon[3];
			titleMusic = settingsIcon[7];
		}
	}
	
	private void ChangeGUI_SFX()
	{
		if (isSFX)
		{
			isSFX = false;
			SoundManager.Instance.SetSFXVolume(0f);
		}
		else
		{
			isSFX = true;
			SoundManager.Instance.SetSFXVolume(1f);
		}
	}

	// Update is called once per frame
	private void Update()
	{		
		// On Android and iOS a tap is the Began phase of the first touch. Elsewhere it is a left
		// mouse press. Keyboard and swipe handling run on every platform.
		if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{					
					checkTouch(Input.GetTouch(0).position);
				}
			}
		}
		else 
		{
			if (Input.GetMouseButtonDown(0))
			{
				checkTouch(Input.mousePosition);
			}
		}
	
		ControlKeyboard();
		ControlSwipe();
	}
	
	private void checkTouch (Vector3 pos)
	{
		// The screen point is converted to world space with the main camera and tested against 2D
		// colliders. The hit object's name selects the action, and "Video" takes the tap without
		// acting.
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D hitObject = Physics2D.OverlapPoint(touchPos);
		
		if (hitObject)
		{
			switch (hitObject.transform.gameObject.name)
			{
				case "Video":
					break;
				case "Play":
					SwitchChapter(presentation);
					break;
				case "page_prev":
					// Paging by buttons is blocked while the video is fullscreen.
					if (!video.GetComponent<VideoControl>().IsFullScreen())
					{
						numberPage--;
						SwitchPage(numberPage);
					}
					break;
				case "page_next":
					if (!video.GetComponent<VideoControl>().IsFullScreen())
					{
						numberPage++;
						SwitchPage(numberPage);
					}
					break;
			}
		}
	}
	
	private void ControlSwipe ()
	{
		// Began records the start point and arms the swipe. Moved on finger 0 fires once the x
		// drag exceeds 200 px, then disarms, so one drag turns at most one page. Example: start
		// x=100, now x=350, a 250 px drag to the right, goes to the previous page if numberPage>0.
		// At the first or last page the swipe stays armed.
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					startPositionTouch = touch.position;
					isSwipe = true;
					break;
				case TouchPhase.Moved:
					if (touch.fingerId == 0 && isSwipe)
					{
						if (Mathf.Abs(touch.position.x - startPositionTouch.x) > distanceSwipe)
						{
							if (touch.position.x > startPositionTouch.x)
							{
								if (numberPage > 0)
								{
									numberPage--;
									SwitchPage(numberPage);
									isSwipe = false;
								}
							}
							else if (touch.position.x < startPositionTouch.x)
							{
								if (numberPage < countPage - 1)
								{
									numberPage++;
									SwitchPage(numberPage);
									isSwipe = false;
								}
							}
						}
					}
					break;
				case TouchPhase.Ended:
					isSwipe = false;
					break;
			}
		}
	}
	
	private void ControlKeyboard ()
	{
		// Runs first, so the gate can reopen in the same frame it expires.
		StartTimer();

		if (Input.GetAxis("Horizontal") > 0 && isSwitch)
		{
			// The gate closes even when already on the last or first page.
			isSwitch = false;
			timerDown = delayPressing;

			if (numberPage < countPage - 1)
			{
				numberPage++;
				SwitchPage(numberPage);
			}
		}
		else if (Input.GetAxis("Horizontal") < 0 && isSwitch)
		{
			isSwitch = false;
			timerDown = delayPressing;

			if (numberPage > 0)
			{
				numberPage--;
				SwitchPage(numberPage);
			}
		}
	}

	/// <summary>
	/// Closes the menu and always opens the chapter's first child.
	/// </summary>
	private void SwitchChapter (Transform chapter)
	{
		isMenu = false;
		currentChapter = chapter;
		countPage = currentChapter.childCount;
		numberPage = 0;
		SwitchPage(numberPage);
	}
	
	/// <summary>
	/// The parameter shadows the field of the same name. A click sound plays on every switch.
	/// </summary>
	private void SwitchPage (int numberPage)
	{
		SoundManager.Instance.PlayClick();

		currentPage.gameObject.SetActive(false);
		currentPage = currentChapter.GetChild(numberPage);
		currentPage.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Counts down by frame time. With delayPressing 0.5 at 60 fps, the gate reopens after about 30
	/// frames.
	/// </summary>
	private void StartTimer ()
	{
		if (timerDown > 0)
		{
			timerDown -= Time.deltaTime;
		}
		if (timerDown <= 0)
		{
			isSwitch = true;
		}
	}
}
