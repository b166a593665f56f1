/*
 * Event data types for reading results: a temperature, a BloodPressure named HeartRateValue, a
 * record count, composed ReceivedResults, removed or turned-off codes, a serial number and a
 * weight-scale result. Each one only wraps its value in an EventArgs subclass.
 */
using System;

namespace BLEApp
{
	public class TemperatureValueReadArgs : EventArgs
	{
		public double TemperatureValue { get; set; }
	}

	public class HeartRateValueReadArgs : EventArgs
	{
		public BloodPressure HeartRateValue{ get; set; }
	}

	public class NumberOfRecordReadEventArgs : EventArgs
	{
		public int NumberOfData{ get; set; }
	}

	public class BluetoothComposeResultCreatedEventArgs : EventArgs
	{
		public ReceivedResult Result{ get; set; }
	}

	public class RecordRemovedEventArgs : EventArgs
	{
		public int Code{ get; set; }
	}

	public class DeviceTurnOffEventArgs : EventArgs
	{
		public int Code{ get; set; }
	}

	public class SerailNumberReadArgs : EventArgs
	{
		public string SerialNumber{ get; set; }
	}

	public class WeightScaleRecordArgs : EventArgs
	{
		public ReceivedResult record{ get; set; }
	}
}
