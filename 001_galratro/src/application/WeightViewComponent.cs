/*
 * Exposes a settable weight, as a double, for a weight view.
 */
namespace galratro.application
{
    using System;

    public interface WeightViewComponent
    {
        Double Weight
        {
            get;
            set;
        }
    }
}
