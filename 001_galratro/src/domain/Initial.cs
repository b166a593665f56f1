/*
 * Parsed form of the app's initial payload: catalogue devices, baseline tables, policy texts and
 * version fields. fromInitialData and toInitialData convert it to and from the InitialData row,
 * always with id 1, so a newer payload is stored under the same key as the older one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace galratro.domain
{
	public class Initial
	{
		public Dictionary<string, string> family_appellationAry { set; get; }
		public List<Device> devices { get; set; }
		public List<BloodPressureBaseline> bp_stdandard { get; set; }
		public List<BloodSugarBaseline> bg_stdandard { get; set; }
		public string privacy_policy { get; set; }
		public string terms_of_service { get; set; }
		public string about_us { get; set; }
		public string system { get; set; }
		public string version { get; set; }
		public string misfit { get; set; }
		public string buy { get; set; }

		/// <summary>
		/// Throws on malformed JSON and returns null when the text is the JSON literal null; data
		/// and its jsonData must not be null.
		/// </summary>
		public static Initial fromInitialData(InitialData data){
			return JsonConvert.DeserializeObject<Initial>(data.jsonData);
		}

		public static InitialData toInitialData(Initial data){
			return new InitialData () {
				id = 1,
				jsonData = JsonConvert.SerializeObject (data)
			};
		}
	}


	/// <summary>
	/// Each baseline pairs a condition with its threshold numbers.
	/// </summary>
	public class BloodPressureBaseline
	{
		public BloodPressureCondition Condition { set; get; }
		public double sys_base_line { set; get; }
		public double dia_base_line { set; get; }
	}

	public class BloodSugarBaseline
	{
		public BloodSugarCondition Condition { set; get; }
		public double ac_base_line { set; get; }
		public double pc_base_line { set; get; }
	}

	public class StepBaseLine
	{
		public StepCondition Condition { set; get; }
		public double step_base_line { set; get; }
	}

	public class BMIBaseLine
	{
		public BMICondition Condition { set; get; }
		public double bmi_base_line { set; get; }
	}

	public class BodyFatBaseLine
	{
		
	}

	public class BodyTemperatureBaseLine
	{
		
	}

	public class PulseBaseLine
	{
		
	}

}
