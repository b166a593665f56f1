/*
 * The app's run state: closed, in the foreground, or in the background.
 */
namespace galratro.application
{
	public enum AppStatus {
		Closed, Foreground, Background
	}
}
