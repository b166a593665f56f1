/*
 * Fills in the two hooks of DevicesActivityBase: the language key of the title, and the equipment
 * model's available sport devices as the list to show.
 */
using System.Collections.Generic;
using Android.App;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>The sport devices (step sources) and their binding screens.</summary>
	[Activity(Label = "SportDevicesActivity")]
	public class SportDevicesActivity : DevicesActivityBase
	{
		protected override string TitleKey { get { return "USAGE_SPORT"; } }
		protected override IList<Device> DevicesOf(EquipmentViewModel model) { return model.AvailableSportDevices; }
	}
}
