// Stand-in for the asset-store movie plug-in that VideoControl calls. A video decoder is a renderer and
// is not rebuilt: this keeps the movie's path and whether it plays, and decodes nothing.
using UnityEngine;

namespace OBDAVIA
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public delegate void FinishedHandler (MobileMovieTexture sender);

		// Never raised here: with nothing decoded, no movie reaches its end.
		public event FinishedHandler onFinished;

		public string Path;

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
}
