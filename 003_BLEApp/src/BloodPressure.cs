/*
 * Holds one blood pressure reading from the decoders: pressures, pulse, time, and Unit taken from
 * flag bit 0.
 */
using System;

namespace BLEApp
{
	public class BloodPressure
	{
		//mill meter of mercury
		public float Systolic { get; set;}

		public float Diastolic { get; set; }

		public float MeanArterialPressure { get; set; }
	
		public float CuffPressure { get; set; }

		public float PulseRate { get; set; }

		public DateTime TimeStamp{ get; set;}

		public int Unit{get;set;}
	}
}
