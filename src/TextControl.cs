using UnityEngine;


public class TextControl : MonoBehaviour
{
	public TextAsset newText;

	// Use this for initialization
	private void Start ()
	{
		TextMesh tmesh = GetComponent<TextMesh>();

		// The literal token NEWLINE in the text asset becomes a line break.
		tmesh.text = newText.text;
		tmesh.text = tmesh.text.Replace("NEWLINE", "\n");
	}
	
	// Update is called once per frame
	private void Update ()
	{ 
	}
}
