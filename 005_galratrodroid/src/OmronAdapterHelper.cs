/*
 * Reads measurements from the Omron wrapper for one device and turns them into domain records for
 * a time range. initialize must run before queryValues, because it creates the wrapper and parses
 * the serial and user id from the device's connect code. queryValues converts the range to epoch
 * milliseconds and requests vital data. It reads the data in groups of three, keeps the groups
 * whose serial and user match, and builds two records from each group. The result or any exception
 * goes to the handler, and release disposes the wrapper.
 */
using System;
using System.Collections.Generic;
using Android.App;
using JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper;
using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	public class OmronAdapterHelper : IDeviceHelper, IMeasureValueProvider
	{
		// App ID should be registered with the same name in the package of the Android application as the package name
		static string _appID = "YOUR_APP_ID";

		Device _selectedDevice;
		WrapperApi _wrapper;
		int userID;
		string serialID;
		User owner;

		public OmronAdapterHelper(User owner)
		{
			this.owner = owner;
		}

		public void initialize (Device device)
		{
			_selectedDevice = device;
			_wrapper = new WrapperApi(Application.Context, _appID, Application.Context.PackageName);

			// Initialize UserID and SerialNo
			var deviceCode = _selectedDevice.connect_code.Split('&');
			// The connect code is split on '&' and then '='. The first value becomes the serial
			// and the second is parsed as the user id, so "a=X&b=7" gives serial "X" and user 7. A
			// code without both separators throws an index error, and a non-numeric id throws a
			// FormatException.
			userID = int.Parse ( deviceCode [1].Split ('=') [1] );
			serialID =  deviceCode [0].Split ('=') [1];
		}

		DateTime longToDateTime(long utcvalue)
		{
			// The value is read as milliseconds since the Unix epoch in UTC, so 0 is 1970-01-01
			// 00:00 UTC and 86400000 is one day later.
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);						
			dt = dt.AddMilliseconds ( utcvalue );
			return dt;
		}

		long dateTimeToLong(DateTime dateTime)
		{
			// This is the inverse of longToDateTime: local times are first converted to UTC, and
			// the cast drops fractional milliseconds.
			return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		}


		public void queryValues(DateTime start, DateTime end, AppResultHandler<IEnumerable<MeasureValue>> handler)
		{
			try {
				List<MeasureValue> result = new List<MeasureValue>();
				long start_time = dateTimeToLong(start);
				long end_time = dateTimeToLong(end);
				String measureTypes = String.Empty;
				// Any other device id leaves measureTypes empty, and the second switch has no case
				// for it, so the handler receives an empty list.
				switch (_selectedDevice.id) {
				case DeviceIdentifier.OMRON_HEM7322T:
					measureTypes = "1,2,3";
					break;
				case DeviceIdentifier.OMRON_HBF_222T:
					measureTypes = "257,259,262"; 
					break;
				}

				var vitalDataList = _wrapper.GetVitalData (_selectedDevice.model, measureTypes,
					                    start_time, end_time, 
					                    1, 0, -1);
				if (vitalDataList != null) {
					switch (_selectedDevice.id) {
					case DeviceIdentifier.OMRON_HEM7322T:
						// Integer division drops a trailing partial group, so 7 items give 2
						// groups. Only the first item of each triple is checked against the serial
						// and user.
						for (int i = 0; i < vitalDataList.Count / 3; i++) {
							if (serialID.Equals (vitalDataList [i * 3].SerialId)
							    && userID == vitalDataList [i * 3].UserId) {
								// The whole group is skipped if any of its three measurements is
								// zero.
								if (vitalDataList [i * 3].Measurement == 0 ||
								    vitalDataList [i * 3 + 1].Measurement == 0 ||
								    vitalDataList [i * 3 + 2].Measurement == 0)
									continue;
								// The pressure and pulse records share one guid, so both records
								// from one reading carry the same id.
								string guid = Guid.NewGuid ().ToString ();
								DateTime date = longToDateTime (vitalDataList [i * 3].StartDate);
								BloodPressure p = new BloodPressure () {
									id = "LOCAL-" + guid,
									guid = guid,
									date_time = date,
									update_time = date,
									sys = vitalDataList [i * 3].Measurement,
									dia = vitalDataList [i * 3 + 1].Measurement,
									isSync = "false"
								};
								Pulse q = new Pulse () {
									id = "LOCAL-" + guid,
									guid = guid,
									date_time = date,
									update_time = date,
									pulse = vitalDataList [i * 3 + 2].Measurement,
									isSync = "false"
								};

								result.Add (p);
								result.Add (q);
							}
						}

						break;
						
					case DeviceIdentifier.OMRON_HBF_222T:
						for (int i = 0; i < vitalDataList.Count / 3; i++) {
							if (serialID.Equals (vitalDataList [i * 3].SerialId)
							    && userID == vitalDataList [i * 3].UserId) {
								string guid = Guid.NewGuid ().ToString ();
								DateTime date = longToDateTime (vitalDataList [i * 3].StartDate);
								// Weight is the first value times 0.01 (6500 gives 65.0), and BMI
								// is the third value times 0.1 (231 gives 23.1). Height comes from
								// the owner's profile, or is NaN when that entry is null.
								BMI p = new BMI () {
									id = "LOCAL-" + guid,
									guid = guid,
									date_time = date,
									update_time = date,
									weight = vitalDataList [i * 3].Measurement * 0.01,
									bmi = vitalDataList [i * 3 + 2].Measurement * 0.1,
									height = owner.Profile["height"] != null ? Convert.ToDouble( owner.Profile["height"] ) : Double.NaN,
									isSync = "false"
								};
								result.Add (p);
								// A new guid is drawn so the BMI and body fat records get
								// different ids, unlike the pressure and pulse pair.
								guid = Guid.NewGuid ().ToString ();
								BodyFat q = new BodyFat () {
									id = "LOCAL-" + guid,
									guid = guid,
									date_time = date,
									update_time = date,
									weight = vitalDataList [i * 3].Measurement * 0.01,
									body_fat = vitalDataList [i * 3 + 1].Measurement * 0.1,
									isSync = "false"
								};
								result.Add (q);
							}
						}
						break;
					}


				}
					
				// Success is still called when the wrapper returns null, and it receives an empty
				// list.
				handler.Success (result);
			} catch (Exception e) {			
				// Parsing and wrapper exceptions reach the handler here instead of propagating to
				// the caller.
				handler.Fail (e);
			}
		}

		public void release ()
		{
			_wrapper.Dispose ();
			// After release, queryValues cannot run until initialize builds a new wrapper.
			_wrapper = null;
		}

		public Device save ()
		{
			return _selectedDevice;
		}
	}
}
