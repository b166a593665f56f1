/*
 * Holds one reading of each measurement type plus the avatar and nickname for a user's overview.
 * It is cached locally as a single JSON string in OverviewData keyed by the user's hid, and
 * fromOverviewData restores the whole object from that string.
 */
using galratro.domain;

using Newtonsoft.Json;
using SQLite;

namespace galratro.domain
{
	public class HealthOverview
	{
		public string targetdisease { get; set; }
		public BloodPressure bpdata { get; set; }
		public BloodSugar bgdata { get; set; }
		public Pulse pulsedata { get; set; }
		public Step stepdata { get; set; }
		public BodyTemperature temperaturedata { get; set; }
		public BMI bmidata { get; set; }
		public BodyFat body_fatdata { get; set; }
		public Weight weightdata { get; set; }
		public OffFat offfatdata { get; set; }
		public BMR bmrdata { get; set; }
		public MuscleRatio muscleratiodata { get; set; }
		public string avatarurl { get; set; }
		public string nickname { get; set; }

		/// <summary>
		/// Maps the targetdisease code string: "1" is blood pressure, "2" is blood sugar and "3" is
		/// BMI. Anything else, null included, gives Unknown.
		/// </summary>
		public UserTargetdisease TargetDisease
		{
			get
			{
				switch (targetdisease)
				{
					case "1":
						return UserTargetdisease.BloodPressure;
					case "2":
						return UserTargetdisease.BloodSugar;
					case "3":
						return UserTargetdisease.BMI;
					default:
						return UserTargetdisease.Unknown;
				}
			}
		}

		/// <summary>
		/// The hid stored beside the JSON is not read here.
		/// </summary>
		public static HealthOverview fromOverviewData (OverviewData data)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject<HealthOverview> (data.jsonOverview);
		}
		public static OverviewData toOverviewData (User user, HealthOverview overview)
		{
			return new OverviewData {
				hid = user.Hid,
				jsonOverview = Newtonsoft.Json.JsonConvert.SerializeObject (overview)
			};
		}
	}
}
