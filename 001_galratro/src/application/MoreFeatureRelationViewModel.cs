/*
 * A screen model with no behavior beyond holding the core through its base.
 */
using galratro.domain;

namespace galratro.application
{
	public class MoreFeatureRelationViewModel : ViewModelBase
	{

		public MoreFeatureRelationViewModel (AppCore core) : base (core)
		{
		}
			
	}
}
