/*
 * Enabling brings the video object forward to z -5, shows its GUI and plays the clip called name;
 * disabling returns it to z 5, hides the GUI and stops playback.
 */
using UnityEngine;

public class ChangeVideo : MonoBehaviour {
	public GameObject video;
	public string name;
	void OnEnable (){
		video.transform.position = new Vector3(video.transform.position.x,video.transform.position.y,-5f);
		video.GetComponent<VideoControl>().EnabledGUI ();
		video.GetComponent<VideoControl>().ChangeVideoByName (name);
	}
	void OnDisable (){
		video.transform.position = new Vector3(video.transform.position.x,video.transform.position.y,5f);
		video.GetComponent<VideoControl>().DisabledGUI ();
		video.GetComponent<VideoControl>().StopCurrentVideo();
	}
}
