/*
 * Controls playback of the movie texture component that RequireComponent keeps on this object.
 * While enabled through EnabledGUI, it draws an IMGUI bar with play, stop and fullscreen buttons.
 * Fullscreen only rescales this object, and IsFullScreen lets Control hide its menu and block
 * paging. Other scripts swap clips with ChangeVideoByName, which loads paths under "Video/".
 */
using UnityEngine;

using OBDAVIA;

[RequireComponent(typeof(MobileMovieTexture))]

public class VideoControl : MonoBehaviour {
	public Texture2D iconPlay;
	public Texture2D iconStop;
	public Texture2D iconPause;
	public Texture2D iconFullScreen;
	public AudioClip clip;
	public GUISkin skin;

	private MobileMovieTexture movieTexture;
	private bool isFullScreen;
	private Vector3 screenPos;
	private float widthButton;
	private float heightButton;
	private float widthWindow;
	private float heightWindow;

	private bool isEnabledGUI = false;

	private void Awake ()
	{
		// Taken once, so the bar's x follows where the object was at Awake.
		screenPos = Camera.main.WorldToScreenPoint(transform.position);

		movieTexture = GetComponent<MobileMovieTexture>();
		movieTexture.onFinished += OnFinished;
		movieTexture.Path = "Video/empty.ogv";
	
		// At 1920x1080: button 192x108, window 960x151.2.
		widthButton = Screen.width*0.1f;
		heightButton = Screen.height*0.1f;
		widthWindow = widthButton*5f;
		heightWindow = heightButton*1.4f;
	}

	private void OnFinished (MobileMovieTexture sender)
	{
	}

	private void OnGUI ()
	{
		if (isEnabledGUI)
		{
			GUI.skin = skin;
		
			if (isFullScreen)
			{
				// Same id and width in both modes: the bar sits at the bottom edge in fullscreen,
				// otherwise at Screen.height/1.45. Its x is screenPos.x minus 960/2.8 ≈ 342.9 at
				// 1920 wide.
				GUI.Window(5, new Rect(screenPos.x - widthWindow/2.8f, Screen.height - heightWindow, widthWindow, heightWindow), ButtonPlayerVideo, "");
			}
			else 
			{	
				GUI.Window(5, new Rect(screenPos.x - widthWindow/2.8f, Screen.height/1.45f, widthWindow, heightWindow), ButtonPlayerVideo, "");
			}
		}
	}

	private void ButtonPlayerVideo (int windowID)
	{
		if (GUI.Button(new Rect(0, heightWindow/2f - heightButton/2f, widthButton, heightButton), iconPlay))
		{
			// Stop is called before Play on each press.
			movieTexture.Stop();
			movieTexture.Play();
		}
		
		if (GUI.Button(new Rect(widthButton*1.33f, heightWindow/2f - heightButton/2f, widthButton, heightButton), iconStop))
		{
			movieTexture.Stop();
		}
		
		if (GUI.Button(new Rect(2f*widthButton*1.33f, (heightWindow/2f - heightButton/2f)*1.5f, widthButton*0.8f, heightButton*0.8f), iconFullScreen))
		{
			if (!isFullScreen)
			{
				// Fills the view: camWidth = orthographicSize × W/H. With size 5 at 1920x1080 the
				// scale becomes (1.78, y, 1). Leaving fullscreen restores a fixed (2,1,1).
				float camHeight = Camera.main.orthographicSize;
				float camWidth = (camHeight*Screen.width)/Screen.height;					

				transform.localScale = new Vector3(camWidth/5f, transform.localScale.y, camHeight/5f);
			}
			else 
			{
				transform.localScale = new Vector3(2, 1, 1);
			}
			
			isFullScreen = !isFullScreen;
		}
	}

	
	public void ChangeVideoByName (string nameVideo)
	{
		movieTexture.Stop();
		movieTexture = GetComponent<MobileMovieTexture>();
		// Removing before adding keeps OnFinished subscribed only once however often videos
		// change.
		movieTexture.onFinished -= OnFinished;
		movieTexture.onFinished += OnFinished;
		movieTexture.Path = "Video/" + nameVideo;
	}
	
	public void StopCurrentVideo ()
	{
		movieTexture.Stop();
	}

	public void DisabledGUI ()
	{
		isEnabledGUI = false;
	}
	
	public void EnabledGUI ()
	{
		isEnabledGUI = true;
	}
	
	public bool IsFullScreen ()
	{
		return isFullScreen;
	}
}
