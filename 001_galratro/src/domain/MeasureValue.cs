/*
 * Base for measurement readings: subclasses expose typed properties that read and write a
 * per-instance attribute dictionary through dbl, str and obj, and override type, unit and
 * rawValues. rawValues feeds values, IsUnmeasured and the column-wise chart series. fromObject
 * fills the dictionary from another object's properties by name, so a source property named pulse
 * becomes what Pulse.pulse reads.
 */
using System;
using System.Linq;
using System.Reflection;
using SQLite;
using System.Collections.Generic;

namespace galratro.domain
{
	public class MeasureValue
	{
		public const string BLOOD_PRESSURE = "BLOOD_PRESSURE";
		public const string BLOOD_SUGAR = "BLOOD_SUGAR";
		public const string BMI = "BMI";
		public const string BODY_FAT = "BODY_FAT";
		public const string BODY_TEMPERATURE = "BODY_TEMPERATURE";
		public const string STEP = "STEP";
		public const string PULSE = "PULSE";

		public const string WEIGHT = "WEIGHT";
		public const string OFF_FAT = "OFF_FAT";
		public const string BMR = "BMR";
		public const string MUSCLE_RATIO = "MUSCLE_RATIO";
		public const string SPO2 = "SPO2";

		public const string UNKNOWN = "UNKNOWN";


		public const string WEIGHTSCALE = "WEIGHTSCALE";

		public MeasureValue()
		{
			attributes = new Dictionary<string, object>();
		}
		/// <summary>
		/// Stores each non-null property of src under its name without converting it; conversion
		/// happens later, when dbl or str reads the key.
		/// </summary>
		public static MeasureValue fromObject(object src)
		{
			var ret = new MeasureValue();
			foreach (var p in src.GetType().GetRuntimeProperties())
			{
				var v = p.GetValue(src);
				if (v != null)
				{
					ret.attributes.Add(p.Name, v);
				}
			}
			return ret;
		}

		/// <summary>
		/// Same copy into a new instance of subtype, which needs a parameterless constructor. The
		/// indexer overwrites defaults, so a Pulse built here keeps its NaN only when src has no
		/// non-null pulse.
		/// </summary>
		public static MeasureValue fromObject(Type subtype, object src)
		{
			var ret = (MeasureValue)Activator.CreateInstance(subtype);
			foreach (var p in src.GetType().GetRuntimeProperties())
			{
				var v = p.GetValue(src);
				if (v != null)
				{
					ret.attributes[p.Name] = v;
				}
			}
			return ret;
		}

		/// <summary>
		/// Transposes readings into one array per raw value, with the width set by the first
		/// reading; e.g. steps (100, 0.1, 5) and (200, 0.2, 9) give [[100, 200], [0.1, 0.2], [5,
		/// 9]]. Values past that width are dropped, and an empty list gives an empty array.
		/// </summary>
		public static double[][] toChartSeries(IList<MeasureValue> mvalues)
		{
			int len = mvalues.Count == 0 ? 0 : mvalues[0].rawValues().Length;
			IList<IList<double>> ret = new List<IList<double>>(len);
			for (var i = 0; i < len; i++)
			{
				ret.Add(new List<double>());
			}
			foreach (var mv in mvalues)
			{
				var vs = mv.rawValues();
				for (var i = 0; i < len && i < vs.Length; i++)
				{
					ret[i].Add(vs[i]);
				}
			}
			return ret.Select(v => v.ToArray()).ToArray();
		}

		protected IDictionary<string, object> attributes { get; private set; }
		protected string str(string key, string newvalue)
		{
			if (attributes == null)
			{
				attributes = new Dictionary<string, object>();
			}
			if (newvalue != null)
			{
				attributes[key] = newvalue;
			}
			if (attributes.ContainsKey(key))
			{
				return Convert.ToString(attributes[key]);
			}
			return string.Empty;
		}
		protected double dbl(string key)
		{
			if (attributes == null)
			{
				attributes = new Dictionary<string, object>();
			}
			if (!attributes.ContainsKey(key))
			{
				return 0;
			}
			if (string.Empty == attributes[key].ToString())
			{
				return Double.NaN;
			}
			return Convert.ToDouble(attributes[key]);
		}
		/// <summary>
		/// Writes first, so the key is present and the result is the value just stored.
		/// </summary>
		protected double dbl(string key, double newvalue)
		{
			if (attributes == null)
			{
				attributes = new Dictionary<string, object>();
			}
			attributes[key] = newvalue;
			if (!attributes.ContainsKey(key))
			{
				return 0;
			}
			if (string.Empty == attributes[key].ToString())
			{
				return Double.NaN;
			}
			return Convert.ToDouble(attributes[key]);
		}
		protected object obj(string key, object newvalue)
		{
			if (attributes == null)
			{
				attributes = new Dictionary<string, object>();
			}
			if (newvalue != null)
			{
				attributes[key] = newvalue;
			}
			if (attributes.ContainsKey(key))
			{
				return attributes[key];
			}
			return null;
		}

		[PrimaryKey]
		public string id { get; set; }
		public string guid { get; set; }

		public DateTime date_time { get; set; }
		public DateTime update_time { get; set; }
		public DateTime local_date_time
		{
			get
			{
				return date_time.ToLocalTime();
			}
		}
		public virtual string type
		{
			get
			{
				return UNKNOWN;
			}
		}
		public virtual string unit
		{
			get
			{
				return string.Empty;
			}
		}

		public string model { get; set; }    // 设备名称
		public string model_type { get; set; }    // 类型 例如血压计包含 上臂式和手腕式
		public string model_number { get; set; }    // 设备号

		public string isSync { get; set; }

		public double[] values
		{
			get { return rawValues(); }
		}

		protected virtual double[] rawValues()
		{
			return new double[1];
		}

		/// <summary>
		/// True when any raw value is NaN. Contains compares with Equals, which treats NaN as equal
		/// to NaN, so the check works even though NaN != NaN.
		/// </summary>
		public bool IsUnmeasured
		{
			get
			{
				return values.Contains(Double.NaN);
			}
		}
	}

}
