/*
 * Holds a settable integer target and current value for a step meter view; it does not extend
 * AbstractComponent.
 */
namespace galratro.application
{
    using System;

    public interface StepMeterViewComponent
    {
        Int32 target
        {
            get;
            set;
        }

        Int32 value
        {
            get;
            set;
        }
    }
}
