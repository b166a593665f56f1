/*
 * Tracks whether a datapoint's value meets a numeric trigger, and recomputes Satisfied when built
 * and whenever CurrentValue is set. The value comes from an override string when one is set, and
 * from the datapoint otherwise. Both strings are parsed as doubles. Changes to Satisfied raise
 * property-change notification, so bound views update.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
    public class ConditionalValue : ObservableObject
    {
        private string currentValue;
        private bool satisfied;

        public ConditionalValue(IXvdsDatapoint datapoint, TriggerType triggerType, string triggerValue)
        {
            Datapoint = datapoint;
            TriggerType = triggerType;
            TriggerValue = triggerValue;

            // The check runs once here, so later changes to the datapoint's value are not seen
            // until CurrentValue is set.
            CheckPrecondition();
        }

        public IXvdsDatapoint Datapoint
        {
            get;
        }

        public TriggerType TriggerType
        {
            get;
        }

        public string TriggerValue
        {
            get;
        }

        /// <summary>
        /// Setting null or an empty string clears the override, and the getter then falls back to
        /// the datapoint's own value.
        /// </summary>
        public string CurrentValue
        {
            get
            {
                if (!string.IsNullOrEmpty(currentValue))
                {
                    return currentValue;
                }

                return Datapoint.Value;
            }
            set
            {
                currentValue = value;
                CheckPrecondition();
            }
        }

        public bool Satisfied
        {
            get
            {
                return satisfied;
            }
            set
            {
                // Set raises PropertyChanged only when the new value differs from the stored one.
                Set(ref satisfied, value);
            }
        }

        /// <summary>
        /// A parse failure of either string gives false. Minimum example: with trigger "10", a
        /// current value of "9.5" gives false and "10" or "12" gives true. Maximum is the mirror
        /// case, Equal and NotEqual compare exactly, and InRange or any other type is always true.
        /// </summary>
        private void CheckPrecondition()
        {
            double currentVal;
            if (!double.TryParse(CurrentValue, out currentVal))
            {
                Satisfied = false;
                return;
            }

            double triggerVal;
            if (!double.TryParse(TriggerValue, out triggerVal))
            {
                Satisfied = false;
                return;
            }

            switch (TriggerType)
            {
                case TriggerType.Minimum:
                    if (currentVal < triggerVal)
                    {
                        Satisfied = false;
                        return;
                    }
                    break;

                case TriggerType.Maximum:
                    if (currentVal > triggerVal)
                    {
                        Satisfied = false;
                        return;
                    }
                    break;

                case TriggerType.Equal:
                    if (currentVal != triggerVal)
                    {
                        Satisfied = false;
                        return;
                    }
                    break;

                case TriggerType.NotEqual:
                    if (currentVal == triggerVal)
                    {
                        Satisfied = false;
                        return;
                    }
                    break;

                case TriggerType.InRange:
                default:
                    break;
            }

            Satisfied = true;
        }
    }
}
