/*
 * Splits the core's available devices into sport and measure lists for a device page and raises
 * DeviceListUpdated after each refresh. Checks for device presence go to the core.
 */
using System;
using System.Collections.Generic;
using galratro.domain;
using Newtonsoft.Json;
using System.Linq;

namespace galratro.application
{
	public class EquipmentViewModel : ViewModelBase
	{
	
		public const string Sport = "運動";
		public const string Measure = "量測";

		public IList<Device> AvailableSportDevices { get; private set; }

		public IList<Device> AvailableMeasureDevices { get; private set; }

		public string PageName(string mode){
			return mode+"裝置列表";
		}

		public EquipmentViewModel(AppCore core) : base(core)
		{
		}
		
		/// <summary>
		/// Each refresh replaces both lists. Devices of type 0 go to the sport list, devices of
		/// type 1 go to the measure list, and devices with a null or other type go to neither.
		/// </summary>
		public void refresh()
		{
			AvailableSportDevices = new List<Device>();
			AvailableMeasureDevices = new List<Device>();

			var Sport    = ApplicationCore.AvailableDevices.Where (d => (d.type!=null && d.type.Equals("0")));
			var Measure  = ApplicationCore.AvailableDevices.Where (d => (d.type!=null && d.type.Equals("1")));

			AvailableSportDevices.Clear ();
			foreach (Device d in Sport) {
				AvailableSportDevices.Add (d);
			}

			AvailableMeasureDevices.Clear ();
			foreach (Device d in Measure) {
				AvailableMeasureDevices.Add (d);
			}

			on (DeviceListUpdated);
		}

		public bool hasDevice(Device device)
		{
			return ApplicationCore.hasDevice(device);
		}

		public bool hasAnyDevice()
		{
			// True once the core lists at least one connected device.
			return (ApplicationCore.ConnectedDevices.Count > 0);
		}

		public event EventHandler DeviceListUpdated;
	}
}
