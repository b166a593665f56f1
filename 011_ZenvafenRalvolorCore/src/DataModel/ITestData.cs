/*
 * Contract for one test session on a device: an ordered list of measurements across both hands,
 * the one in progress, per-hand averages of mean and peak force, and a countdown held in
 * DelaySecond. It declares events for measurement change, completion and countdown ticks.
 * InitTestSequence builds the list, and GetNextMeasurement returns the first unfinished one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Zenvafen.Ralvolor.Core.Helpers;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public interface ITestData
    {
        IRalvolor Ralvolor { get; set; }
        string Timestamp { get; set; }

        float LeftAverage { get; }
        float RightAverage { get; }
        float MaxLeftAverage { get; }
        float MaxRightAverage { get; }

        List<float> LeftAverageData { get; set; }
        List<float> RightAverageData { get; set; }

        bool IsFullTestFinished { get; }

        int DelaySecond { get; set; }

        int TestLength { get; set; }

        ITestParamater TestParameter { get; set; }

        IMeasurement CurrentMeasurement { get; set; }
        List<IMeasurement> Measurements { get; set; }
        void InitTestSequence();

        void ClearAllData();

        void ClearCurrentMeasurement();

        void StartCountDown();
        void StopCountDown();
        void RaiseMeasurementFinished();

        void RaiseMeasurementChanged();

        IMeasurement GetNextMeasurement();
        event EventHandler MeasurementChanged;
        event EventHandler MeasurementFinished;
        event EventHandler DelayChanged;
    }
}
