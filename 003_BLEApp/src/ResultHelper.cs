/*
 * Converts a ReceivedResult into a list of galratro.domain MeasureValue entries, choosing the
 * branch by ResultDataType. The values are read through the ReceivedResult getters, which check
 * ResultCommandType instead, so if the two types disagree the branch sees the fallback zero or
 * empty values. Every entry gets a fresh GUID and an id of "LOCAL-" plus that GUID, and times are
 * converted with ToUniversalTime.
 */
using System.Collections.Generic;
using System.Collections;
using galratro.domain;
using System;

namespace BLEApp
{
	public static class ResultHelper
	{
		public static IList<MeasureValue> TransferToMeasureValue(this ReceivedResult result)
		{
			switch (result.ResultDataType) 
			{
				// A single reading yields two entries, blood pressure and then pulse, each with
				// its own GUID and both with the same timestamp.
				case ResultType.BloodPressure:
					{
						galratro.domain.BloodPressure bp = new galratro.domain.BloodPressure ();
						bp.guid =  Guid.NewGuid().ToString();
						bp.id = "LOCAL-"+ bp.guid;
						// ToUniversalTime treats a DateTime of Unspecified kind as local time, so
						// the decoded device time is assumed to be local.
						bp.date_time = result.BloodPressure.TimeStamp.ToUniversalTime ();
						bp.sys = result.BloodPressure.Systolic;
						bp.dia = result.BloodPressure.Diastolic;
						Pulse p = new Pulse ();
						p.guid =  Guid.NewGuid().ToString();
						p.id = "LOCAL-"+ p.guid;
						p.pulse = result.BloodPressure.PulseRate;
						p.date_time = result.BloodPressure.TimeStamp.ToUniversalTime();
						List<MeasureValue> list = new List<MeasureValue>();
						list.Add (bp);
						list.Add (p);
						return list;
					}
					case ResultType.Temperature:
					{
						// The temperature payload carries no time, so the time of conversion is
						// used.
						BodyTemperature temp = new BodyTemperature ();
						temp.guid = Guid.NewGuid().ToString();
						temp.id = "LOCAL-"+ temp.guid;
						temp.date_time = DateTime.Now.ToUniversalTime();
						temp.temperature = result.Temperature;
						List<MeasureValue> list = new List<MeasureValue>();
						list.Add (temp);
						return list; 
					}
					// Unlike the single-reading case, the blood-pressure and pulse entries of each
					// record share one GUID and id, which pairs them. Blood pressures come first,
					// then glucose entries. If a gated list was never assigned, its getter returns
					// null and the foreach throws NullReferenceException.
					case ResultType.BloodPressureGlucoseRecord:
						{
							List<MeasureValue> list = new List<MeasureValue> ();
							foreach (var r in result.BloodPressures) {
								String guid = Guid.NewGuid ().ToString ();
								galratro.domain.BloodPressure bp = new galratro.domain.BloodPressure ();
								bp.guid = guid;
								bp.id = "LOCAL-" + guid;
								bp.date_time = r.TimeStamp.ToUniversalTime ();
								bp.sys = r.Systolic;
								bp.dia = r.Diastolic;
								list.Add (bp);
								Pulse p = new Pulse ();
								p.guid = guid;
								p.id = "LOCAL-" + guid;
								p.pulse = r.PulseRate;
								p.date_time = r.TimeStamp.ToUniversalTime ();
								list.Add (p);
							}
					
							foreach (var record in result.BloodGlucoses) {
								BloodSugar b = new BloodSugar ();
								b.guid = Guid.NewGuid ().ToString ();
								b.id = "LOCAL-"+ b.guid;
								b.date_time = record.TimeStamp.ToUniversalTime ();
								b.bg = record.GlucoseValue;
								list.Add (b);
							}
							return list; 
						}
					// Produces one BMI entry per record, copying the measurement fields from
					// WeightScaleRecord one by one.
					case ResultType.WeightScaleRecord:
						{
							List<MeasureValue> list = new List<MeasureValue> ();
							foreach (var r in result.WeightScaleRecords) {
								String guid = Guid.NewGuid ().ToString ();
								galratro.domain.BMI bmi = new galratro.domain.BMI ();
								bmi.guid = guid;
								bmi.id = "LOCAL-" + guid;
								bmi.date_time = r.mMeasureTime.ToUniversalTime ();
								bmi.height = r.mHeight;
								bmi.amr = r.mAmr;
								bmi.bw = r.mBw;
								bmi.bmi = r.mBmi;
								bmi.bmr = r.mBmr;
								bmi.skeletonWeight = r.mSkeletonWeight;
								bmi.muscleRatio = r.mMuscleRatio;
								bmi.offFat = r.mOffFat;
								bmi.weight = r.mWeight;
								list.Add (bmi);
							}
							return list;
						}
					// Any other ResultDataType yields an empty list, never null.
					default:
						return new List<MeasureValue> ();
			}
		}
	}
}
