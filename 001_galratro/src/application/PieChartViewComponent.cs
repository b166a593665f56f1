/*
 * Adds a settable array of doubles to a view component that also implements AbstractComponent.
 */
namespace galratro.application
{
    using System;

    public interface PieChartViewComponent : AbstractComponent
    {
        Double[] values
        {
            get;
            set;
        }
    }
}
