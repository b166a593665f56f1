/*
 * Represents one datapoint of a module as a bindable object. It caches the datapoint's values,
 * units, limits, descriptions, access levels and enumeration items, and fills them only when
 * UpdateAttributes, UpdateDescriptions or UpdateEnumerations pull them through IXvdsApi calls
 * keyed by the module's handle and the datapoint id. The module's UnitType decides which cached
 * value, unit and limit the Value, Units, ValueWithUnit, MinimumValue and MaximumValue getters
 * return. The value and unit setters raise PropertyChanged for those derived properties only when
 * the changed field belongs to the active unit type. Identity is the module reference plus the id,
 * and equality, hashing and the module's subscribed-datapoint check all rely on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Dorvodor.Xvds
{
	public class XvdsDatapoint : IXvdsDatapoint, INotifyPropertyChanged
	{
		/// <summary>
		/// Every attribute read below goes through this API, passing module.Handle and id to name
		/// the datapoint.
		/// </summary>
		private readonly IXvdsApi xvdsApi;
        /// <summary>
        /// Stays null when the datapoint was built from a module rather than from a category.
        /// </summary>
        private readonly IXvdsCategory category;
        private readonly IXvdsModule module;
		/// <summary>
		/// Together with the module reference, the id is the identity used by Equals, == and
		/// GetHashCode, and neither can change after construction.
		/// </summary>
		private readonly uint id;
		/// <summary>
		/// Set only from outside the class, and changing it raises no PropertyChanged.
		/// </summary>
		private uint timestamp;
        /// <summary>
        /// One cached string per unit system. Only the one matching module.UnitType feeds Value;
        /// the others stay readable through their own properties.
        /// </summary>
        private string rawValue;
        private string englishValue;
        private string metricValue;
        private string alternateValue;
        private string name;
		private string longDescription;
		private string shortDescription;
		private string alternateDescription;
		private string englishUnits;
		private string metricUnits;
		private string alternateUnits;
		/// <summary>
		/// The limits are written straight to these fields by UpdateAttributes, so no
		/// PropertyChanged is raised for them.
		/// </summary>
		private string englishValueMinimum;
		private string englishValueMaximum;
		private string metricValueMinimum;
		private string metricValueMaximum;
		private string referenceUrl;
		private int readAccessLevel;
		private int writeAccessLevel;
		private bool isReadOnly;
		/// <summary>
		/// Starts empty. UpdateEnumerations clears and refills this same list, while the public
		/// setter can swap in a different list object.
		/// </summary>
		private List<DatapointEnum> enumerations;
        /// <summary>
        /// Starts as NewValue and is overwritten on each successful value read. ErrorValue makes
        /// ValueWithUnit leave out the unit.
        /// </summary>
        private NotificationType valueType;

        /// <summary>
        /// Builds a datapoint owned directly by a module and leaves Category null. All cached text
        /// stays null until an Update method runs, and the datapoint counts as read-only until the
        /// ReadOnly attribute has been read.
        /// </summary>
        internal XvdsDatapoint(IXvdsModule module, IXvdsApi xvdsApi, uint id)
		{
            this.module = module;
            this.xvdsApi = xvdsApi;
			this.id = id;
			this.isReadOnly = true;
			this.enumerations = new List<DatapointEnum>();
            this.valueType = NotificationType.NewValue;
		}

        /// <summary>
        /// Builds a datapoint reached through a category, taking the module from it. Because
        /// category.Module is read here, the category must not be null.
        /// </summary>
        internal XvdsDatapoint(IXvdsCategory category, IXvdsApi xvdsApi, uint id)
        {
            this.module = category.Module;
            this.category = category;
            this.xvdsApi = xvdsApi;
            this.id = id;
            this.isReadOnly = true;
            this.enumerations = new List<DatapointEnum>();
            this.valueType = NotificationType.NewValue;
        }

		public IXvdsModule Module
		{
            get
            {
                return this.module;
            }
		}

		public uint Id
		{
            get
            {
                return this.id;
            }
		}

		public string Name
		{
            get
            {
                return this.name;
            }
		}

		public string LongDescription
		{
            get
            {
                return this.longDescription;
            }
		}

		public string ShortDescription
		{
            get
            {
                return this.shortDescription;
            }
		}

		public string AlternateDescription
		{
            get
            {
                return this.alternateDescription;
            }
		}

		public string EnglishValueMinimum
		{
            get
            {
                return this.englishValueMinimum;
            }
		}

		public string EnglishValueMaximum
		{
            get
            {
                return this.englishValueMaximum;
            }
		}

		public string MetricValueMinimum
		{
            get
            {
                return this.metricValueMinimum;
            }
		}

		public string MetricValueMaximum
		{
            get
            {
                return this.metricValueMaximum;
            }
		}

		/// <summary>
		/// Chooses the unit text for the module's unit type, and Raw or any other type gives an
		/// empty string. Non-empty text is trimmed, so " psi " becomes "psi", and a null field is
		/// returned as null.
		/// </summary>
		public string Units
		{
            get
            {
                string units;
                switch (this.module.UnitType)
                {
                    case UnitType.Metric:
                        units = this.metricUnits;
                        break;
                    case UnitType.English:
                        units = this.englishUnits;
                        break;
                    case UnitType.Alternate:
                        units = this.alternateUnits;
                        break;
                    default:
                        units = string.Empty;
                        break;
                }

                if (!string.IsNullOrEmpty(units))
                {
                    return units.Trim();
                }

                return units;
            }
		}

		public string EnglishUnits
		{
            get
            {
                return this.englishUnits;
            }

			private set
			{
                // SetField returns true only when the text really changed. ValueWithUnit is
                // re-announced only in English mode, because in other modes it does not read this
                // field.
                if (this.SetField(ref this.englishUnits, value, "EnglishUnits") && module.UnitType == UnitType.English)
                {
                    this.OnPropertyChanged("ValueWithUnit");
                }
			}
		}

		public string MetricUnits
		{
            get
            {
                return this.metricUnits;
            }

			private set
			{
                // Same rule as EnglishUnits, with ValueWithUnit raised only when Metric is the
                // active unit type.
                if (this.SetField(ref this.metricUnits, value, "MetricUnits") && module.UnitType == UnitType.Metric)
				{
					this.OnPropertyChanged("ValueWithUnit");
				}
			}
		}

		public string AlternateUnits
		{
            get
            {
                return this.alternateUnits;
            }

			private set
			{
                // Same rule, with ValueWithUnit raised only when Alternate is the active unit
                // type.
                if (this.SetField(ref this.alternateUnits, value, "AlternateUnits") && module.UnitType == UnitType.Alternate)
                {
                    this.OnPropertyChanged("ValueWithUnit");
                }
			}
		}

		public uint Timestamp
		{
            get 
	        { 
                return this.timestamp;
	        }
            internal set
	        { 
                this.timestamp = value;
	        }
		}

		public string RawValue
		{
            get
            {
                return this.rawValue;
            }

			internal set
			{
                // Value and ValueWithUnit are announced only in Raw mode, because only then do
                // they read rawValue.
                if (this.SetField(ref this.rawValue, value, "RawValue") && this.module.UnitType == UnitType.Raw)
				{
					this.OnPropertyChanged("Value");
					this.OnPropertyChanged("ValueWithUnit");
				}
			}
		}

		public string EnglishValue
		{
            get
            {
                return this.englishValue;
            }
			internal set
			{
                // RawValue's rule applied to English: the derived properties are raised only when
                // English is the active unit type.
                if (this.SetField(ref this.englishValue, value, "EnglishValue") && this.module.UnitType == UnitType.English)
                {
                    this.OnPropertyChanged("Value");
                    this.OnPropertyChanged("ValueWithUnit");
                }
			}
		}

		public string MetricValue
		{
            get
            {
                return this.metricValue;
            }
			internal set
			{
                if (this.SetField(ref this.metricValue, value, "MetricValue") && module.UnitType == UnitType.Metric)
				{
					this.OnPropertyChanged("Value");
					this.OnPropertyChanged("ValueWithUnit");
				}
			}
		}

		public string AlternateValue
		{
            get
            {
                return this.alternateValue;
            }
			internal set
			{
                if (this.SetField(ref this.alternateValue, value, "AlternateValue") && module.UnitType == UnitType.Alternate)
                {
                    this.OnPropertyChanged("Value");
                    this.OnPropertyChanged("ValueWithUnit");
                }
			}
		}

		/// <summary>
		/// Picks the cached value for the module's unit type and trims it. For example, Metric with
		/// metricValue " 21.3 " gives "21.3", an unlisted unit type gives an empty string, and a
		/// value not yet read stays null.
		/// </summary>
		public string Value
		{
            get
            {
                string value;
                switch (module.UnitType)
                {
                    case UnitType.Metric:
                        value = metricValue;
                        break;
                    case UnitType.English:
                        value = englishValue;
                        break;
                    case UnitType.Alternate:
                        value = alternateValue;
                        break;
                    case UnitType.Raw:
                        value = rawValue;
                        break;
                    default:
                        value = string.Empty;
                        break;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    return value.Trim();
                }

                return value;
            }
		}

		/// <summary>
		/// Error and invalid values are returned without a unit, so "N/A" never gets a suffix. For
		/// example, "21.3" with unit "psi" gives "21.3 psi", while empty units give "21.3 ", which
		/// Trim cuts to "21.3".
		/// </summary>
		public string ValueWithUnit
		{
			get
			{
				var value = this.Value;
				if (this.valueType == NotificationType.ErrorValue)
				{
					return value;
				}

				if (!this.IsValidValue)
				{
					return value;
				}

				return string.Format("{0} {1}", value, this.Units).Trim();
			}
		}

        /// <summary>
        /// Changing ValueType raises no PropertyChanged, even though ValueWithUnit depends on it.
        /// </summary>
        public NotificationType ValueType
        {
            get
            {
                return this.valueType;
            }
            internal set
            {
                this.valueType = value;
            }
        }

        public IXvdsCategory Category
        {
            get 
	        {
                return this.category;
	        }
        }

        /// <summary>
        /// Only Metric and English have limits. Alternate and Raw modes always give an empty
        /// string, and a set limit is trimmed.
        /// </summary>
        public string MaximumValue
        {
            get
            {
                string maxValue;
                switch (module.UnitType)
                {
                    case UnitType.Metric:
                        maxValue = metricValueMaximum;
                        break;
                    case UnitType.English:
                        maxValue = englishValueMaximum;
                        break;
                    default:
                        maxValue = string.Empty;
                        break;
                }

                if (!string.IsNullOrEmpty(maxValue))
                {
                    return maxValue.Trim();
                }

                return maxValue;
            }
        }

        /// <summary>
        /// Same choice as MaximumValue, using the minimum fields.
        /// </summary>
        public string MinimumValue
        {
            get
            {
                string minValue;
                switch (module.UnitType)
                {
                    case UnitType.Metric:
                        minValue = metricValueMinimum;
                        break;
                    case UnitType.English:
                        minValue = englishValueMinimum;
                        break;
                    default:
                        minValue = string.Empty;
                        break;
                }

                if (!string.IsNullOrEmpty(minValue))
                {
                    return minValue.Trim();
                }

                return minValue;
            }
        }

		public string ReferenceUrl
		{
            get
            {
                return this.referenceUrl;
            }
		}

		public int ReadAccessLevel
		{
            get
            {
                return this.readAccessLevel;
            }
		}

		public int WriteAccessLevel
		{
            get
            {
                return this.writeAccessLevel;
            }
		}

		/// <summary>
		/// Contains compares with Equals, so any XvdsDatapoint with the same module reference and
		/// id counts as subscribed, not only this instance.
		/// </summary>
		public bool Subscribed
		{
            get
            {
                return module.SubscribedDatapoints.Contains(this);
            }
		}

		/// <summary>
		/// Hands out the live list, so callers share the same object that UpdateEnumerations clears
		/// and fills.
		/// </summary>
		public List<DatapointEnum> Enumerations
		{
            get
            {
                return this.enumerations;
            }
			set
			{
                this.enumerations = value;
			}
		}

		public bool IsReadOnly
		{
            get
            {
                return this.isReadOnly;
            }
			set
			{
                this.isReadOnly = value;
			}
		}

		/// <summary>
		/// Tests the trimmed Value, so null, empty, "N/A" and "--" (including " -- ") are all
		/// invalid. Both ValueWithUnit and callers use this to decide whether a unit belongs after
		/// the value.
		/// </summary>
		public bool IsValidValue
		{
			get
			{
				var value = this.Value;
				return !string.IsNullOrEmpty(value) && value != "N/A" && value != "--";
			}
		}

		public string OemTag { get; internal set; }

		/// <summary>
		/// Written only by UpdateAttributes, it stays 0 until a parsable value is read.
		/// </summary>
		public int Udi { get; private set; }

		/// <summary>
		/// Any non-XvdsDatapoint gives false; otherwise the == operator compares the module
		/// reference and the id.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			var datapoint = obj as XvdsDatapoint;
			if (datapoint == null)
			{
				return false;
			}

            return datapoint == this;
		}

        /// <summary>
        /// Typed overload applying the same rule as operator ==: the same module reference and the
        /// same id.
        /// </summary>
        public bool Equals(XvdsDatapoint datapoint)
        {
            if (datapoint == null)
            {
                return false;
            }

            return this.module == datapoint.module && this.id == datapoint.id;
        }

        /// <summary>
        /// Equal datapoints share module and id, so they get the same hash. For example, a module
        /// handle of 3 and id 5 give (3 &lt;&lt; 16) ^ 5 = 196613, and without a module the hash is
        /// just the id.
        /// </summary>
        public override int GetHashCode()
        {
            if (module == null)
            {
                return (int)id;
            }
            return (module.Handle << 16) ^ (int)id;
        }

		public override string ToString()
		{
			return string.Format("{0}: ModuleName={1}, ID={2}, Description={3}", base.ToString(), module.Name, id, this.longDescription);
		}

		/// <summary>
		/// Get the categories of the given type that contain this datapoint.
		/// </summary>
		/// <param name="categoryType">Type of the categories to return.</param>
		/// <returns>List of categories.</returns>
		public IList<IXvdsCategory> GetContainerCategories(XvdsCategoryType categoryType)
		{
			// Categories whose type differs from categoryType are filtered out of this list.
			var containers = new List<IXvdsCategory>();

			// The first call uses a one-slot array. count is passed by ref, so the API writes back
			// how many ids it has.
			short count = 1;
			var categoryIds = new int[count];
			var xvdsResult = xvdsApi.WI_GetDPContainerCategoriesID(module.Handle, id, categoryIds, ref count);
			// When the first call returns 21, the array is reallocated to the count written back
			// and the call is repeated once.
			if (xvdsResult == 21)
			{
				categoryIds = new int[count];
				xvdsResult = xvdsApi.WI_GetDPContainerCategoriesID(module.Handle, id, categoryIds, ref count);
			}

			// Any other non-OK result, or a count of zero, gives an empty list instead of an
			// exception.
			if (xvdsResult != XvdsDefines.OkXvds)
			{
				return containers;
			}

			if (count == 0)
			{
				return containers;
			}

			// Ids the module cannot resolve, and categories of another type, are skipped. For
			// example, ids {4, 9} where only 9 has the requested type give a one-element list.
			foreach (int categoryId in categoryIds)
			{
                var category = module.GetCategoryById(categoryId);
                if (category != null && category.Type == categoryType)
                {
                    containers.Add(category);
                }
			}

			return containers;
		}

        /// <summary>
        /// Delegates to the module with a one-element array, so Subscribed afterwards reflects the
        /// module's own list.
        /// </summary>
        public bool Subscribe()
		{
			return this.module.SubscribeDatapoints(new[] { this });
		}

        /// <summary>
        /// The counterpart of Subscribe, with the same one-element call.
        /// </summary>
        public bool Unsubscribe()
        {
            return this.module.UnsubscribeDatapoints(new[] { this });
        }

        /// <summary>
        /// Each flag set in attributes triggers one API call. The flags are checked in a fixed
        /// order and are independent: a failed call leaves its cached field unchanged and does not
        /// stop the later flags.
        /// </summary>
        public void UpdateAttributes(DatapointAttributes attributes)
        {
            int length;
            // A single 256-character buffer is shared by every call below, and its capacity is
            // passed as the size the API may fill.
            var buffer = new StringBuilder(256);

			// The Value flag reads the value in the module's current unit type and stores it in
			// the field for that type. An unlisted unit type discards the text.
			if ((attributes & DatapointAttributes.Value) == DatapointAttributes.Value)
			{
				var type = NotificationType.NewValue;
				int xvdsResult = xvdsApi.WI_GetDatapointValue(module.Handle, id, this.module.UnitType, out type, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					// valueType is stored before the value setter runs, so handlers that recompute
					// ValueWithUnit already see the new type.
					this.valueType = type;
					switch (this.module.UnitType)
					{
                        case UnitType.Metric:
                            this.MetricValue = buffer.ToString();
                            break;

                        case UnitType.English:
                            this.EnglishValue = buffer.ToString();
                            break;

                        case UnitType.Alternate:
                            this.AlternateValue = buffer.ToString();
                            break;

                        case UnitType.Raw:
                            this.RawValue = buffer.ToString();
                            break;
					}
				}
			}

			// The per-system value flags store whatever the active unit type is, and the setter
			// raises Value only when the systems match.
			if ((attributes & DatapointAttributes.EnglishValue) == DatapointAttributes.EnglishValue)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.EnglishValue, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.EnglishValue = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.MetricValue) == DatapointAttributes.MetricValue)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.MetricValue, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.MetricValue = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.AlternateValue) == DatapointAttributes.AlternateValue)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.AltValue, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.AlternateValue = buffer.ToString();
				}
			}

			// The Units flag reads the unit for the active system and stores it there. In Raw mode
			// it stores nothing.
			if ((attributes & DatapointAttributes.Units) == DatapointAttributes.Units)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.Unit, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					var units = buffer.ToString();
					// "STRING" and "SCALAR" are replaced by an empty string, so ValueWithUnit
					// shows no unit for them.
					if (units == "STRING" || units == "SCALAR")
					{
						units = string.Empty;
					}

					switch (module.UnitType)
					{
						case UnitType.Metric:
							this.MetricUnits = units;
							break;

						case UnitType.English:
							this.EnglishUnits = units;
							break;

						case UnitType.Alternate:
							this.AlternateUnits = units;
							break;
					}
				}
			}

			if ((attributes & DatapointAttributes.EnglishUnits) == DatapointAttributes.EnglishUnits)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.EnglishUnit, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					var units = buffer.ToString();
					if (units == "STRING" || units == "SCALAR")
					{
						units = string.Empty;
					}

					this.EnglishUnits = units;
				}
			}

			if ((attributes & DatapointAttributes.MetricUnits) == DatapointAttributes.MetricUnits)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.MetricUnit, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					var units = buffer.ToString();
					if (units == "STRING" || units == "SCALAR")
					{
						units = string.Empty;
					}

						this.MetricUnits = units;
				}
			}

			if ((attributes & DatapointAttributes.AlternateUnits) == DatapointAttributes.AlternateUnits)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.AltUnit, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					var units = buffer.ToString();
					if (units == "STRING" || units == "SCALAR")
					{
						units = string.Empty;
					}

					this.AlternateUnits = units;
				}
			}

			// The limit flags write the fields directly, so bindings to MinimumValue and
			// MaximumValue are not notified.
			if ((attributes & DatapointAttributes.MinEnglishValue) == DatapointAttributes.MinEnglishValue)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.LowRed, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.englishValueMinimum = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.MaxEnglishValue) == DatapointAttributes.MaxEnglishValue)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.HighRed, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.englishValueMaximum = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.MinMetricValue) == DatapointAttributes.MinMetricValue)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.LowYellow, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.metricValueMinimum = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.MaxMetricValue) == DatapointAttributes.MaxMetricValue)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.HighYellow, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.metricValueMaximum = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.ReadAccessLevel) == DatapointAttributes.ReadAccessLevel)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.ReadAccessLevel, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					// If parsing fails the previous level is kept, which is 0 before any
					// successful read.
					var s = buffer.ToString();
					try
					{
						this.readAccessLevel = int.Parse(s);
					}
					catch (Exception)
					{
					}
				}
			}

			if ((attributes & DatapointAttributes.WriteAccessLevel) == DatapointAttributes.WriteAccessLevel)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.WriteAccessLevel, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					var s = buffer.ToString();
					try
					{
						this.writeAccessLevel = int.Parse(s);
					}
					catch (Exception)
					{
					}
				}
			}

			if ((attributes & DatapointAttributes.ReferenceUrl) == DatapointAttributes.ReferenceUrl)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.ReferenceUrl, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.referenceUrl = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.ReadOnly) == DatapointAttributes.ReadOnly)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.ReadOnly, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					// "0" gives false and any other integer gives true. Text that is not an
					// integer leaves isReadOnly as it was.
					var s = buffer.ToString();
					try
					{
						var value = Convert.ToInt32(s, CultureInfo.InvariantCulture);
						this.isReadOnly = Convert.ToBoolean(value);
					}
					catch (FormatException)
					{
					}
				}
			}

			if ((attributes & DatapointAttributes.OemTag) == DatapointAttributes.OemTag)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.OemTag, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					this.OemTag = buffer.ToString();
				}
			}

			if ((attributes & DatapointAttributes.Udi) == DatapointAttributes.Udi)
			{
				var xvdsResult = this.xvdsApi.WI_GetDatapointAttribute(module.Handle, id, XvdsTime.CurrentTime, XvdsAttribute.Udi, ReturnType.Value, buffer, buffer.Capacity, out length);
				if (xvdsResult == XvdsDefines.OkXvds)
				{
					// An empty UDI is skipped, and unparsable text keeps the previous value.
					var udi = buffer.ToString();
					if (!string.IsNullOrEmpty(udi))
					{
						try
						{
							this.Udi = int.Parse(udi);
						}
						catch (Exception)
						{
						}
					}
				}
			}
        }

        /// <summary>
        /// Three calls read the long, short and alternate texts, with buffer sizes 256, 21 and 51
        /// taken from each builder's capacity. The name is stored only from the first call, and
        /// whatever each builder holds afterwards is stored without a result check.
        /// </summary>
        public void UpdateDescriptions()
        {
            var longDescription = new StringBuilder(256);
            var shortDescription = new StringBuilder(21);
            var alternateDescription = new StringBuilder(51);
            string name;
            const short capacity = 256;
            this.xvdsApi.WI_GetDatapointBinInfo(module.Handle, id, DescriptionType.Long, longDescription, (short)longDescription.Capacity, out name, capacity);
            this.longDescription = longDescription.ToString();
            this.name = name;
            this.xvdsApi.WI_GetDatapointBinInfo(module.Handle, id, DescriptionType.Short, shortDescription, (short)shortDescription.Capacity, out name, capacity);
            this.shortDescription = shortDescription.ToString();
            this.xvdsApi.WI_GetDatapointBinInfo(module.Handle, id, DescriptionType.Alternate, alternateDescription, (short)alternateDescription.Capacity, out name, capacity);
            this.alternateDescription = alternateDescription.ToString();
        }

        /// <summary>
        /// Enumeration items are stored in the order group 0's items first, then group 1's, and so
        /// on. For example, two groups holding 3 and 2 items give 5 DatapointEnum entries.
        /// </summary>
        public void UpdateEnumerations()
        {
            int itemId;
            int resourceId;
            int itemValue;
            string dummy = null;

            var stringBuffer = new StringBuilder(256);

            // The list is cleared before any call, so any early return below leaves it empty or
            // holding only the items already added.
            this.enumerations.Clear();

            // Get how many item groups that can be retrieved
            short enumGroupCount;
            if (this.xvdsApi.WI_GetDPEnumGroupCount(this.module.Handle, this.id, out enumGroupCount) != XvdsDefines.OkXvds)
            {
                return;
            }

            // No groups leaves the list empty.
            if (enumGroupCount == 0)
            {
                return;
            }

            // Get all the items in the group
            for (short index = 0; index < enumGroupCount; index++)
            {
                short enumCount;
                // A failed count or an empty group ends the whole method, not only this group.
                if (this.xvdsApi.WI_GetDPEnumGroupItemCount(this.module.Handle, this.id, index, out enumCount) != XvdsDefines.OkXvds)
                {
                    return;
                }

                if (enumCount == 0)
                {
                    return;
                }

                for (short enumIndex = 0; enumIndex < enumCount; enumIndex++)
                {
                    if (this.xvdsApi.WI_GetDPEnumGroupItemInfo(this.module.Handle, this.id, index, enumIndex, out itemId, out resourceId, out itemValue, dummy) != XvdsDefines.OkXvds)
                    {
                        return;
                    }

                    // The shared buffer receives the long text for the item's resource id, and a
                    // failed load ends the method.
                    if (this.xvdsApi.WI_LoadResourceString(this.module.Handle, resourceId, DescriptionType.Long, stringBuffer, (short)stringBuffer.Capacity) != XvdsDefines.OkXvds)
                    {
                        return;
                    }

                    var datapointEnum = new DatapointEnum(stringBuffer.ToString(), itemId, resourceId, itemValue);
                    this.enumerations.Add(datapointEnum);
                }
            }
        }

        /// <summary>
        /// The same reference, or both null, gives true, while exactly one null gives false. The
        /// modules are compared as interface references, so two different module objects never
        /// match even with equal handles.
        /// </summary>
        public static bool operator ==(XvdsDatapoint datapoint1, XvdsDatapoint datapoint2)
        {
            if (ReferenceEquals(datapoint1, datapoint2))
            {
                return true;
            }

            if (ReferenceEquals(datapoint1, null) || ReferenceEquals(datapoint2, null))
            {
                return false;
            }

            return datapoint1.module == datapoint2.module && datapoint1.id == datapoint2.id;
        }

        public static bool operator !=(XvdsDatapoint datapoint1, XvdsDatapoint datapoint2)
        {
            return !(datapoint1 == datapoint2);
        }

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised synchronously on the calling thread, and does nothing when no handler is
        /// attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// When the default comparer finds the values equal (an ordinal comparison for strings),
        /// nothing is written, no event is raised and false is returned. Otherwise the field is
        /// assigned, the event is raised and true is returned, which callers use to decide on
        /// further notifications.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        #endregion
    }
}
