/*
 * Presents a datapoint for binding, either backed by an IXvdsDatapoint or built from a bare
 * description. Each text getter returns a locally set value when there is one. Otherwise it reads
 * through to the datapoint, or returns null when there is no datapoint. Setting Value records the
 * prior value and widens a running minimum and maximum, which MinValue and MaxValue expose as
 * text.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Xvds;
using System;

namespace Torlalor.Mobile.Model
{
    public class DatapointModel : ObservableObject
    {
        IXvdsDatapoint datapoint;
        string customDescription;
        string customValue;
        string customValueWithUnit;
        string previousCustomValue;
        double? minValue;
        double? maxValue;


        public DatapointModel(IXvdsDatapoint datapoint)
        {
            this.datapoint = datapoint;
        }

        /// <summary>
        /// Leaves the datapoint null, so Id and Udi return 0 and every text property returns only
        /// what is set on this object.
        /// </summary>
        public DatapointModel(string description)
        {
            this.customDescription = description;
        }



        public IXvdsDatapoint XvdsDatapoint
        {
            get { return datapoint; }
        }

        public uint Id
        {
            get { return datapoint != null ? datapoint.Id : 0; }
        }

        public string LongDescription
        {
            get { return customDescription ?? (datapoint != null ? datapoint.LongDescription : null); }
            // Setting null clears the override, and the getter falls back to the datapoint's own
            // description.
            set { Set(ref customDescription, value); }
        }

        public string Value
        {
            get { return customValue ?? (datapoint != null ? datapoint.Value : null); }
            set
            {
                var original = customValue;
                // Set returns true only when the value changed, so repeating the same value
                // neither shifts previousCustomValue nor touches the range.
                if (Set(ref customValue, value))
                {
                    previousCustomValue = original;
                    UpdateMinAndMax(customValue);
                }
            }
        }

        public string ValueWithUnit
        {
            get { return customValueWithUnit ?? (datapoint != null ? datapoint.ValueWithUnit : null); }
            set { Set(ref customValueWithUnit, value); }
        }

        public string MinValue
        {
            get { return minValue == null ? (string)null : minValue.Value.ToString(); }
        }

        public string MaxValue
        {
            get { return maxValue == null ? (string)null : maxValue.Value.ToString(); }
        }

        public int Udi
        {
            get { return datapoint != null ? datapoint.Udi : 0; }
        }


        /// <summary>
        /// Both the prior and the new value must parse as doubles in the current culture, and the
        /// first such pair seeds both bounds. Example: setting "10" then "7" gives min 7 and max
        /// 10, and a later "12" raises max to 12. A non-numeric value skips the update, and because
        /// it becomes the next call's prior value, it makes that call skip too.
        /// </summary>
        void UpdateMinAndMax(string value)
        {
            double previousDouble;
            double newDouble;

            if (Double.TryParse(previousCustomValue, out previousDouble) &&
                Double.TryParse(value, out newDouble))
            {
                if (minValue != null)
                {
                    if (minValue.Value > newDouble)
                    {
                        minValue = newDouble;
                        RaisePropertyChanged("MinValue");
                    }
                }
                else
                {
                    if (previousDouble > newDouble)
                    {
                        minValue = newDouble;
                        RaisePropertyChanged("MinValue");
                    }
                    else
                    {
                        minValue = previousDouble;
                        RaisePropertyChanged("MinValue");
                    }
                }

                if (maxValue != null)
                {
                    if (maxValue.Value < newDouble)
                    {
                        maxValue = newDouble;
                        RaisePropertyChanged("MaxValue");
                    }
                }
                else
                {
                    if (previousDouble < newDouble)
                    {
                        maxValue = newDouble;
                        RaisePropertyChanged("MaxValue");
                    }
                    else
                    {
                        maxValue = previousDouble;
                        RaisePropertyChanged("MaxValue");
                    }
                }
            }
        }

        public override string ToString()
        {
            return LongDescription;
        }
    }
}
