/*
 * Models one health diary entry as exchanged in JSON, with category constants, optional diet,
 * activity, check and medicine parts, messages, weather and likes. Local storage keeps the whole
 * entry as a JSON string inside LDiaryData, with a few fields copied beside it; fromDiaryData and
 * toDiaryData convert each way. An attached measurement arrives untyped in reference_value and
 * becomes a typed MeasureValue through reference, with the class picked by reference_kind.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using galratro.domain;
using static galratro.application.RemoteServiceRepository;

namespace galratro.domain
{
	public class HealthDiary
	{
		public const string STATE_DEFAULT = "default";
		public const string STATE_DELETED = "deleted";

		/// <summary>
		/// Each TYPE_ value names an entry category and is followed by the code strings used within
		/// it; the diet codes are also gathered in DiaryDiet.DietTypeList.
		/// </summary>
		public const string TYPE_ALL = "all";
		public const string TYPE_DIET = "diet";
		public const string STAPLE_FOOD = "STAPLE_FOOD";
		public const string MEATS_AND_PROTEIN = "MEATS_AND_PROTEIN";
		public const string VEGETABLES = "VEGETABLES";
		public const string FRUITS = "FRUITS";
		public const string MILK = "MILK";
		public const string FATS_AND_OILS = "FATS_AND_OILS";

		public const string TYPE_ACTIVITY = "activity";
		public const string ACTIVITY_MILD = "ACTIVITY_MILD";
		public const string ACTIVITY_MODERATED = "ACTIVITY_MODERATED";
		public const string ACTIVITY_SEVERE = "ACTIVITY_SEVERE";

		public const string TYPE_MEDICINE = "medicine";
		public const string ON_TIME = "ON_TIME";
		public const string FORGOT = "FORGOT";
		public const string AFTER_WARE = "AFTER_WARE";
		public const string ADJUST = "ADJUST";

		public const string TYPE_CHECK = "check";

		// like emotion_type
		public const string HAPPY = "HAPPY";
		public const string CHEERFUL = "CHEERFUL";
		public const string SATISFIED = "SATISFIED";
		public const string EXCITED = "EXCITED";
		public const string PROUD = "PROUD";
		public const string HAPPINESS = "HAPPINESS";
		public const string COMFORTABLE = "COMFORTABLE";
		public const string CONFIDENCE = "CONFIDENCE";
		public const string HOPEFUL = "HOPEFUL";
		public const string SURPRISED = "SURPRISED";
		public const string ANGRY = "ANGRY";
		public const string TIRED = "TIRED";
		public const string PRESSURE = "PRESSURE";
		public const string SCARE = "SCARE";
		public const string SAD = "SAD";
		public const string NERVOUS = "NERVOUS";
		public const string SORRY = "SORRY";
		public const string PUZZLED = "PUZZLED";
		public const string ANXIOUS = "ANXIOUS";
		public const string DISGUSTED = "DISGUSTED";
		public const string NONE = "NONE";


		public string hid { get; set; }
		public DateTime date_time { get; set; }
		public DateTime update_time { get; set; }
		/// <summary>
		/// Computed on each read; ToLocalTime treats an Unspecified date_time as UTC. Because it is
		/// a public getter, it is written out when the entry is serialized but skipped when the
		/// entry is read back.
		/// </summary>
		public DateTime local_date_time
		{
			get
			{
				return date_time.ToLocalTime();
			}
		}
		public string diary_id { get; set; }
		public string emotion_id { get; set; }
		public string reference_id { get; set; }
		public string reference_kind { get; set; }
		/// <summary>
		/// Holds the attached measurement as the untyped object the JSON reader produced; reference
		/// converts it.
		/// </summary>
		public object reference_value { get; set; }
		public string description_url { get; set; }
		public DiaryDiet diet { get; set; }
		public DiaryActivity activity { get; set; }
		public DiaryCheck check { get; set; }
		public DiaryMedicinet medicine { get; set; }
		public List<DiaryMessage> message { get; set; }
		public Weather weather { get; set; }
		public Msg msg { get; set; }

		public string state { get; set; } // default: "default" || deleted: "deleted"
		public string isSync { get; set; }

		private List<LikeType> _like_emotions;
		public List<LikeType> like_emotions {
			get {
				return _like_emotions;
			}
			set {
				_like_emotions = value;
			}
		}

		/// <summary>
		/// Serializes reference_value back to JSON and deserializes it as the class chosen by
		/// reference_kind, using MeasureValueJsonConvert and UTC date handling. It returns null
		/// when there is no value or the kind is not mapped. Each read builds a new object, so
		/// edits to the result do not change reference_value.
		/// </summary>
		public MeasureValue reference { 
			get {
				if (reference_value == null) {
					return null;
				}

				var settings = new JsonSerializerSettings();
				settings.Converters.Add(new MeasureValueJsonConvert());
				settings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;

				Type type = GetType(reference_kind);
				if (type == null) {
					return null;
				}
				var json = Newtonsoft.Json.JsonConvert.SerializeObject (reference_value);
				var ret = Newtonsoft.Json.JsonConvert.DeserializeObject (json, type, settings);
				return (MeasureValue)ret;
			}
		}

		/// <summary>
		/// Only blood sugar, blood pressure and pulse are mapped, so any other kind, STEP or null
		/// included, gives null.
		/// </summary>
		private Type GetType(string paramType) {
			Type type = null;
			switch (paramType) {
				case MeasureValue.BLOOD_SUGAR:
					type = typeof (BloodSugar);
					break;
				case MeasureValue.BLOOD_PRESSURE:
					type = typeof (BloodPressure);
					break;
				case MeasureValue.PULSE:
					type = typeof (Pulse);
					break;
			}
			return type;
		}

		/// <summary>
		/// Restores the entry from the stored JSON alone; the copied fields in data are not read.
		/// </summary>
		public static HealthDiary fromDiaryData (LDiaryData data)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject<HealthDiary> (data.jsonDiary);
		}
		/// <summary>
		/// Takes hid from the user rather than from the diary. It copies date_time, update_time,
		/// diary_id, isSync and state into their own LDiaryData fields beside the JSON, and those
		/// copies reflect the entry as of this call.
		/// </summary>
		public static LDiaryData toDiaryData (User user, HealthDiary diary)
		{
			return new LDiaryData {
				hid = user.Hid,
				jsonDiary = Newtonsoft.Json.JsonConvert.SerializeObject (diary),
				date_time = diary.date_time,
				update_time = diary.update_time,
				diary_id = diary.diary_id,
				isSync = diary.isSync,
				state = diary.state
			};
		}
	}

	public class DiaryDiet
	{
		/// <summary>
		/// Shared static list of the six diet codes, in this order.
		/// </summary>
		public static List<string> DietTypeList = new List<string>() {
			HealthDiary.STAPLE_FOOD,
			HealthDiary.MEATS_AND_PROTEIN,
			HealthDiary.VEGETABLES,
			HealthDiary.FRUITS,
			HealthDiary.MILK,
			HealthDiary.FATS_AND_OILS
		};
		public string id { get; set; }
		public string type { get; set; }
		public string count { get; set; }
		public string comment { get; set; }
		public List<PhotoData> photos { get; set; }
	}

	/// <summary>
	/// A name with a count that starts at 0, held as plain public fields rather than properties.
	/// </summary>
	public class DietType {
		public string name;
		public double count = 0;
	}

	public class DiaryActivity
	{
		public string id { get; set; }
		public string type { get; set; }
		public double time { get; set; }
		public string comment { get; set; }
	}

	public class DiaryCheck
	{
		public string id { get; set; }
		public double a1c { get; set; }
		public double total_cholesterol { get; set; }
		public string comment { get; set; }
		public List<PhotoData> photos { get; set; }
	}

	public class DiaryMedicinet
	{
		public string id { get; set; }
		public string compliance { get; set; }
		public string comment { get; set; }
	}
	public class PhotoData
	{
		public string url { get; set; }
		public string min_url { get; set; }
		public DateTime date_time { get; set; }
	}

	public class Msg {
		public bool has_msg { get; set; }
		public double unread { get; set; }
	}
	public class DiaryMessage
	{
		public DateTime date_time { get; set; }
		public string from { get; set; }
		public string fromAvatar { get; set; }
		public string body { get; set; }
	}
	/// <summary>
	/// Temperatures are nullable, so a missing value stays null instead of becoming 0.
	/// </summary>
	public class Weather
	{
		public string weather_code { get; set; }

		public double? min_temp { get; set; }
		public double? max_temp { get; set; }
		public string weather_info { get; set; }
	}
	/// <summary>
	/// Like summary for a diary: like_users is one string, and total is a numeric count.
	/// </summary>
	public	class LikeType
	{
		public string diary_id { get; set; }
		public string like_type { get; set; }
		public string like_users { get; set; }
		public double total { get; set; }
	}
}
