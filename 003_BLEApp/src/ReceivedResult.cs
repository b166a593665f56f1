/*
 * Holds one decoded Bluetooth result and exposes each payload only when ResultCommandType matches
 * its kind. Setters always store the value. A getter whose command type does not match returns a
 * neutral value instead: 0 for Temperature, or a new empty object or list for the others, created
 * fresh on every call.
 */
using System.Collections.Generic;

namespace BLEApp
{
	public class ReceivedResult
	{
		private double _Temperature;

		private BloodPressure _BloodPressure;

		private List<WeightScaleRecord> _weightScaleRecords;

		private DeviceInformation _DeviceInfo;

		private List<BloodPressure> _BloodPressures;

		private List<BloodGlucose> _BloodGlucoses;

		/// <summary>
		/// Gates every payload getter below; changing it after assignment changes what they return
		/// without touching the stored values.
		/// </summary>
		public CommandType ResultCommandType{ get; set; }

		public ResultType ResultDataType{ get; set; }

		public double Temperature{ 
			get{
				if (CommandType.NormalTemperature == this.ResultCommandType) {
					return this._Temperature;
				}
				else
				{
					return 0;
				}
			}
			set { _Temperature = value; }
		}

		/// <summary>
		/// On a match the stored field is returned directly, so a property that was never assigned
		/// gives null.
		/// </summary>
		public BloodPressure BloodPressure{ 
			get{ 
				if (CommandType.NormalBloodPressure == this.ResultCommandType) {
					return this._BloodPressure;
				}
				else
				{
					return new BloodPressure();
				}
			}
			set { _BloodPressure = value; }
		}

		public List<WeightScaleRecord> WeightScaleRecords{ 
			get{ 
				if (CommandType.NormalWeightScaleRecord == this.ResultCommandType) {
					return this._weightScaleRecords;
				}
				else
				{
					return new List<WeightScaleRecord> ();
				}
			}
			set { _weightScaleRecords = value; }
		}

		public DeviceInformation DeviceInfo{ 
			get{ 
				if (CommandType.NormalDeviceInformation == this.ResultCommandType) {
					return this._DeviceInfo;
				}
				else
				{
					return new DeviceInformation ();
				}
			}
			set { _DeviceInfo = value; }
		}

		/// <summary>
		/// BloodPressures and BloodGlucoses are both gated by ForaMeasureRecord, so one result can
		/// carry both lists.
		/// </summary>
		public List<BloodPressure> BloodPressures{ 
			get{ 
				if (CommandType.ForaMeasureRecord == this.ResultCommandType) {
					return this._BloodPressures;
				}
				else
				{
					return new List<BloodPressure>();
				}
			}
			set { _BloodPressures = value; }
		}

		public List<BloodGlucose> BloodGlucoses{ 
			get{ 
				if (CommandType.ForaMeasureRecord == this.ResultCommandType) {
					return this._BloodGlucoses;
				}
				else
				{
					return new List<BloodGlucose>();
				}
			}
			set { _BloodGlucoses = value; }
		}
	}
}
