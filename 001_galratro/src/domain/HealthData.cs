/*
 * Holds the app's stored and exchanged data shapes. Classes with SQLite PrimaryKey attributes map
 * to local tables keyed by that property, and others carry JSON names through Newtonsoft
 * attributes or are plain records. Device keeps its identifier and protocol as raw text and parses
 * them into enums on read, so unknown text never throws. The MeasureValue subclasses keep each
 * reading in named slots through the base class's dbl and str helpers, and most list their numbers
 * through rawValues.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using System.Collections.Generic;
using galratro.application;

namespace galratro.domain
{
    public class SysConfig
    {
        /// <summary>
        /// Name is the table key, so each setting name has at most one row.
        /// </summary>
        [PrimaryKey]
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class UserData
	{
		/// <summary>
		/// Keyed by hid; the profile is kept as JSON text, as User.toUserData writes it, with the
		/// token beside it.
		/// </summary>
		[PrimaryKey]
		public string hid { set ; get ; }
		public string token { set ; get ; }
		public string jsonProfile { set ; get ; }
	}
	public class OverviewData
	{
		/// <summary>
		/// Holds one cached overview per hid, stored as JSON text.
		/// </summary>
		[PrimaryKey]
		public string hid { set ; get ; }
		public string jsonOverview { set ; get ; }
	}

    /// <summary>
    /// Local diary row keyed by diary_id rather than hid, so one diary id holds a single row
    /// whichever user it belongs to. The diary itself is kept as JSON text.
    /// </summary>
    public class LDiaryData
    {
        public string hid { get; set; }
        [PrimaryKey]
        public string diary_id { get; set; }
        public string jsonDiary { get; set; }
        public DateTime date_time { get; set; }
        public DateTime update_time { get; set; }
        /// <summary>
        /// Read-only local-time view of date_time. ToLocalTime treats a value whose Kind is
        /// Unspecified as UTC and returns a Local value unchanged.
        /// </summary>
        public DateTime local_date_time
        {
            get { return this.date_time.ToLocalTime(); }
        }
        public string isSync { get; set; }
        public string state { get; set; }
    }

    /// <summary>
    /// The key is local_id, not the server id, so two rows may carry the same id.
    /// </summary>
    public class HealthMessage
    {
        [PrimaryKey]
        public string local_id { get; set; }
        public string id { get; set; }
        public DateTime date_time { get; set; }
        public string from { get; set; }
        public string fromAvatar { get; set; }
        public string fromName { get; set; }
        public string header { get; set; }
        public string to { get; set; }
        public string body { get; set; }
        public bool read { get; set; }
        public string link { get; set; }
        public string link_thumb { get; set; }
        public string link_desc { get; set; }
    }

    public class HealthRecommendation
    {
        public string id { get; set; }
        public DateTime date_time { get; set; }
        public string title { get; set; }
        public string body { get; set; }
        public string link { get; set; }
        public string link_type { get; set; }
    }

    public struct DeviceInfo
    {
        public string Manufacturer;
        public string ModelNumber;
        public string SerialNumber;
        public string HardwareRevision;
        public string FirmwareRevision;
        public string SoftwareRevision;
        public string SystemID;

        /// <summary>
        /// Prints four of the seven fields, one per line, leaving out the three revision strings; a
        /// null field prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Manufacturer: {0}\nModelNumber: {1}\nSerialNumber: {2}\nSystemID: {3}", this.Manufacturer, this.ModelNumber, this.SerialNumber, this.SystemID);
        }
    }

    /// <summary>
    /// Describes a device both as JSON and as a SQLite row. The identifier and protocol are stored
    /// as text, and the typed id and protocol properties are derived from that text on every read.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Connection kinds and usage codes are plain strings, so any comparison against them must
        /// use the exact text.
        /// </summary>
        public const string CONN_CLOUD = "CLOUD_DEVICE";
        public const string CONN_WIFI = "WIFI_DEVICE";
        public const string CONN_BLE = "BLE_DEVICE";
        public const string CONN_BT = "BT_DEVICE";
        public const string USAGE_MEASUREMENT = "1";
        public const string USAGE_SPORT = "0";

        /// <summary>
        /// Raw identifier text is stored under the name id in both JSON and the table.
        /// </summary>
        [JsonProperty("id")]
        [Column("id")]
        public string DeviceIdentifierId
        {
            get;
            set;
        }

        /// <summary>
        /// Both attributes are needed because DeviceIdentifierId already owns the name id; without
        /// them, each serializer would see two members called id.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public DeviceIdentifier id
        {
            get
            {
                // Enum.TryParse is case-sensitive and also accepts numeric text, so "3" yields the
                // value 3 even when no member has it. Null, empty or unknown names fall back to
                // Unknown, and the second Parse repeats the same conversion.
                var identifier = DeviceIdentifier.Unknown;
                if (Enum.TryParse<DeviceIdentifier>(this.DeviceIdentifierId, out identifier))
                    return (DeviceIdentifier)Enum.Parse(typeof(DeviceIdentifier), this.DeviceIdentifierId);
                else
                    return DeviceIdentifier.Unknown;
            }
        }

        [JsonProperty("protocol")]
        [Column("protocol")]
        public string ProtocolId
        {
            get;
            set;
        }

        /// <summary>
        /// This follows the same pattern as id: ProtocolId holds the text, and anything that
        /// doesn't parse reads as UNKNOWN.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public Protocol protocol
        {
            get
            {
                var protocol = Protocol.UNKNOWN;
                if (Enum.TryParse<Protocol>(this.ProtocolId, out protocol))
                    return (Protocol)Enum.Parse(typeof(Protocol), ProtocolId);
                else
                    return Protocol.UNKNOWN;
            }
        }

        public string model { get; set; }

        public string name { get; set; }

        public string desc { get; set; }

        public string type { get; set; }

        public string icon { get; set; }

        public string content { get; set; }

        public string url { get; set; }

        public string connect_code { get; set; }

        public string serialid { get; set; }

        public Guid udid { get; set;}

        public string address { get; set; }

        /// <summary>
        /// The images are stored through intro_images_data as one comma-joined string, so
        /// {"a.png","b.png"} becomes "a.png,b.png". A name that contains a comma splits into two on
        /// read.
        /// </summary>
        [Ignore]
        public string[] intro_images
        {
            get
            {
                return this.decodeImages(this.intro_images_data);
            }
            set
            {
                this.intro_images_data = encodeImages(value);
            }
        }

        /// <summary>
        /// This is the column actually persisted for intro_images, so setting it changes what
        /// intro_images returns.
        /// </summary>
        public string intro_images_data { get; set; }

        [Obsolete("depreated")]
        public string title { get; set; }

        [Obsolete("depreated")]
        public string device_type { get; set; }

        private string[] decodeImages(string data)
        {
            // Null or empty data reads as an empty array, never as null.
            if (string.IsNullOrEmpty(data)) return new string[0];
            return data.Split(',');
        }

        private string encodeImages(string[] images)
        {
            // Null input stores null, which reads back as an empty array; an empty array stores an
            // empty string.
            return images == null ? null : string.Join(",", images);
        }

        /// <summary>
        /// Builds the copy from the typed id and protocol, so identifier text that doesn't parse is
        /// copied as "Unknown" or "UNKNOWN". Only the fields listed are copied; url, serialid,
        /// udid, address and the intro images keep their defaults.
        /// </summary>
        public Device clone()
        {
            return new Device() {
                DeviceIdentifierId = this.id.ToString(),
                ProtocolId = this.protocol.ToString(),
                model = this.model,
                name = this.name,
                desc = this.desc,
                type = this.type,
                icon = this.icon,
                content = this.content,
                connect_code = this.connect_code,
                title = this.title,
                device_type = this.device_type
            };
        }
    }

    /// <summary>
    /// A set of on/off switches, one per notification topic.
    /// </summary>
    public class Notification
    {
        public bool mission { get; set; }
        public bool step { get; set; }
        public bool relation { get; set; }
        public bool care { get; set; }
        public bool warning { get; set; }
        public bool btstart { get; set; }
    }

    //sync data struct 
    public class SyncData
    {
        /// <summary>
        /// Holds one list per reading kind plus the diary entries, carried together with
        /// last_update_date.
        /// </summary>
        public DateTime last_update_date { get; set; }
        public IList<BloodPressure> bp_set { set; get; }
        public IList<BloodSugar> bg_set { set; get; }
        public IList<Pulse> pulse_set { get; set; }
        public IList<BMI> bmi_set { get; set; }
        public IList<BodyFat> body_fat_set { get; set; }
        public IList<BodyTemperature> temperature_set { get; set; }
        public IList<Step> step_set { get; set; }
        public IList<Spo2> spo2_set { get; set; }
        public IList<Weight> weight_set { get; set; }
        public IList<HealthDiary> diary { get; set; }
    }

    /// <summary>
    /// Wraps a SyncData with a string t beside it.
    /// </summary>
    public class syncDataFormat
    {
        public string t { get; set; }
        public SyncData data { get; set; }
    }

    /// <summary>
    /// Keyed by Account, so each account name has one stored record holding its token and two
    /// flags.
    /// </summary>
    public class AppAccountRecord
    {
        [PrimaryKey]
        public string Account { get; set; }
		public string Token { get; set; }
        public bool IsUse { get; set; }
        public bool IsRemember { get; set; }
    }

    /// <summary>
    /// Acts as a single-slot cache: Initial.toInitialData always uses id 1, so the initial payload
    /// lives in one row as JSON.
    /// </summary>
    public class InitialData
    {
        [PrimaryKey]
        public int id { set; get; }
        public string jsonData { set; get; }
    }

	/// <summary>
	/// Flat record whose fields cover several reading kinds at once (weight, blood pressure,
	/// glucose, temperature, oxygen); only some of them may be filled for a given record.
	/// </summary>
	public class MeasureQRCode{
		public string imei { get; set; }
		public string cmdtype { get; set; }
		public double weight { get; set; }
		public string unit { get; set; }
		public string date { get; set; }
		public double systolic { get; set; }
		public double diastolic { get; set; }
		public double heart { get; set; }
		public double bloodglucose { get; set; }
		public string slot { get; set; }
		public double temperature { get; set; }
		public string mode { get; set; }
		public double spo2 { get; set; }
		public double pr { get; set; }
	}

    /// <summary>
    /// Each property reads and writes a named slot in the base reading, and rawValues lists spo2
    /// first, then pr.
    /// </summary>
    public class Spo2 : MeasureValue
    {
        public double spo2 { get { return this.dbl ("spo2"); } set { this.dbl ("spo2", value); } }
        public double pr { get { return this.dbl ("pr"); } set { this.dbl ("pr", value); } }
        override public string type { get { return SPO2; } }
        override protected double [] rawValues() { return new [] { spo2, pr }; }
    }

    public class Weight : MeasureValue
    {
        /// <summary>
        /// Weight readings always report kg, because unit returns this constant.
        /// </summary>
        public const string UNIT = "kg";

        public double weight { get { return this.dbl ("weight"); } set { this.dbl ("weight", value); } }
        override public string type { get { return WEIGHT; } }
        override public string unit { get { return UNIT; } }
        override protected double [] rawValues() { return new [] { weight }; }
    }

    /// <summary>
    /// Keyed by filename; the image travels as base64 text together with its date and a string sync
    /// flag.
    /// </summary>
    public class HealthPhoto
    {
        public string type { get; set; }
        public string type_id { get; set; }
        [PrimaryKey]
        public string filename { get; set; }
        public string base64 { get; set; }
        public DateTime date_time { get; set; }
        public string isSync { get; set; }
    }
    
    /// <summary>
    /// Holds a batch of photos with a string t beside it, in the same shape syncDataFormat uses for
    /// readings.
    /// </summary>
    public class syncHealthPhotoFormat
    {
        public string t { get; set; }
        public IList<HealthPhoto> data { get; set; }
    }

    /// <summary>
    /// JsonProperty maps upper-case or slash-containing keys such as "CID/IID" onto C# names, while
    /// IMEI and MSISDN already match their keys.
    /// </summary>
    public class CardInfoAndStatus
    {
        public string IMEI { get; set;}

        [JsonProperty(PropertyName = "APNINFO")]
        public List<APN> APNInfo { get; set;}

        [JsonProperty(PropertyName = "DEVICE_NAME")]
        public string DeviceName { get; set;} 

        [JsonProperty(PropertyName = "IMSI")]
        public string IMSI { get; set;}

        [JsonProperty(PropertyName = "LIFECYCLE")]
        public int LifeCycle { get; set;}

        [JsonProperty(PropertyName = "CID/IID")]
        public string CIdIID { get; set;}

        [JsonProperty(PropertyName = "COMMODITY_NO")]
        public string CommodityNo { get; set;}

        public string MSISDN { get; set;}

        [JsonProperty(PropertyName = "ICCID")]
        public string ICCId { get; set;}
    }

    public class APN
    {
        public string Apn { get; set; }
    }

    /// <summary>
    /// Generic envelope built from public fields, which Newtonsoft reads just as it reads
    /// properties; result holds the payload items of type T.
    /// </summary>
    public class CMPResponse<T>
    {
        public int status;
        public string message;
        public string token;
        public string appid;
        public string transid;
        public string ebid;
        public List<T> result;
    }

    public class MSISDNData
    {
        public string device_id { get; set;}
        public string MSISDN { get; set;}
        public int status { get; set;}
        public DateTime? active_time { get; set;}

        /// <summary>
        /// Maps status codes 0 to 6 to fixed key strings; for example, 3 gives "CMP_STAUS_USING".
        /// Any other number gives an empty string.
        /// </summary>
        public static string getStatusBystatus(int dataStatus)
        {
            switch (dataStatus)
            {
                case 0: return "CMP_STAUS_OPEN";
                case 1: return "CMP_STAUS_TEST";
                case 2: return "CMP_STAUS_SILENT";
                case 3: return "CMP_STAUS_USING";
                case 4: return "CMP_STAUS_PAUSE_HOTLINE";
                case 5: return "CMP_STAUS_PAUSE_SUSPEND";
                case 6: return "CMP_STAUS_OTHER";
                default: return "";
            }
        }
    }

    /// <summary>
    /// FlowUsage and OfferFlow are doubles read from FLOW_USAGE and OFFER_FLOW, in whatever unit
    /// the JSON sends.
    /// </summary>
    public class GprsUsageInfo
    {
        [JsonProperty(PropertyName = "CMPPC_ID")]
        public string CMPPCId { get; set;}

        [JsonProperty(PropertyName = "PRODUCT_NAME")]
        public string ProductName { get; set;}

        [JsonProperty(PropertyName = "FLOW_USAGE")]
        public double FlowUsage { get; set;}

        [JsonProperty(PropertyName = "OFFER_FLOW")]
        public double OfferFlow { get; set;}

        public string MSISDN { get; set;}
        public int Status { get; set;}
    }

	/// <summary>
	/// Holds a full scale record: every metric lives in a named slot of the base reading, and unit
	/// is empty text.
	/// </summary>
	public class WeightScale : MeasureValue {
		public WeightScale () {
		}
		public double weight { get { return dbl ("weight"); } set { dbl ("weight", value); } }
		public double bmi { get { return dbl("bmi");} set { dbl ("bmi", value);}}
		public double bw{ get{ return dbl("bw");} set { dbl ("bw", value);} }
		public double height{ get{ return dbl("height");} set { dbl ("height", value);} }
		public double amr{ get{ return dbl("amr");} set { dbl ("amr", value);} }
		public string measureTime{ get{ return str("measureTime",null);} set { str ("measureTime",value);} }
		public double moistureContent{ get{ return dbl("moistureContent");} set { dbl ("moistureContent", value);} }
		public double muscleRatio{ get{ return dbl("muscleRatio");} set { dbl ("muscleRatio", value);} }
		public double skeletonWeight{ get{ return dbl("skeletonWeight");} set { dbl ("skeletonWeight", value);} }
		public double offFat{ get{ return dbl("offFat");} set { dbl ("offFat", value);} }
		public override string type { get { return WEIGHTSCALE; } }
		public override string unit { get { return ""; } }
	}

    /// <summary>
    /// A single-number reading stored in the bmr slot; rawValues returns just that number.
    /// </summary>
    public class BMR : MeasureValue
    {
        public double bmr { get { return dbl ("bmr"); } set { dbl ("bmr", value); } }
        override public string type { get { return MeasureValue.BMR; } }
        override protected double [] rawValues() { return new [] { bmr }; }
    }

    public class OffFat : MeasureValue
    {
        public double offFat { get { return dbl ("offFat"); } set { dbl ("offFat", value); } }
        override public string type { get { return OFF_FAT; } }
        override protected double [] rawValues() { return new [] { offFat }; }
    }

    /// <summary>
    /// Its slot is named muscle_ratio, while WeightScale stores muscleRatio.
    /// </summary>
    public class MuscleRatio : MeasureValue
    {
        public double muscle_ratio { get { return dbl ("muscle_ratio"); } set { dbl ("muscle_ratio", value); } }
        override public string type { get { return MUSCLE_RATIO; } }
        override protected double [] rawValues() { return new [] { muscle_ratio }; }
    }

}
