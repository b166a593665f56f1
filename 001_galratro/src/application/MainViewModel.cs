/*
 * A view model with no members beyond its base.
 */
namespace galratro.application
{
	public class MainViewModel : ViewModelBase
	{
		public MainViewModel (AppCore core) : base(core)
		{
		}
	}
}
