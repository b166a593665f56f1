/*
 * Registers an activity that adds no behavior to ActivityBase.
 */
using Android.App;
using Android.OS;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "BindCloudMeasureDeviceActivity")]
	public class BindCloudMeasureDeviceActivity : ActivityBase
	{
	}
}
