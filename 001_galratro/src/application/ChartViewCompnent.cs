/*
 * Contract for a chart view: a date window, a value range, levels and section arrays, the readings
 * to plot, and an invalidate call.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
    public interface ChartViewCompnent : AbstractComponent
    {
        DateTime begin { get; set;}
        DateTime end { get; set;}
        double min { get; set;}
        double max { get; set;}
        double[] levels { get; set;}
        double[][] sections { get; set;}
        IList<MeasureValue> values { get; set;}
        void invalidate();
    }
}
