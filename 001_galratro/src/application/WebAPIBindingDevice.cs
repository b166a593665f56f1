/*
 * Carries a binding URL together with a boolean isExist flag.
 */
namespace galratro.application
{
	public class WebAPIBindingDevice
	{
		public string url { get; set; }
		public bool isExist { get; set; }

	}
}
