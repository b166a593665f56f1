/*
 * Declares one callback whose implementers receive a boolean named for the fullscreen state.
 */
using Android.Webkit;

namespace galratro.droid
{
	public interface ToggledFullscreenCallback
	{
		void ToggledFullscreen(bool fullscreen);
	}
}
