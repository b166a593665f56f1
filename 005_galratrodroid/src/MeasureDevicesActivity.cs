/*
 * The devices screen for measuring devices: it gives DevicesActivityBase its title key and the
 * model's AvailableMeasureDevices as the list to show.
 */
using System.Collections.Generic;
using Android.App;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>The measuring devices and their binding screens.</summary>
	[Activity(Label = "MeasureDevicesActivity")]
	public class MeasureDevicesActivity : DevicesActivityBase
	{
		protected override string TitleKey { get { return "USAGE_MEASUREMENT"; } }
		protected override IList<Device> DevicesOf(EquipmentViewModel model) { return model.AvailableMeasureDevices; }
	}
}
