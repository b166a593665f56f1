/*
 * Contract for one measurement on one hand. It holds a fixed-size list of force samples filled
 * block by block, the derived average and peak force, and a status among NotYetStart, Running,
 * Abort and Finished. It also declares events that report data updates and completion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public interface IMeasurement
    {
        DateTime ReadyTime { get; set; }
        MeasurementStatus MeasurementStatus { get; set; }
        Hand Hand { get; set; }
        int Count { get; set; }
        List<float> LoadDatas { get; set; }
        List<float> InitMeasurementData();
        float Average { get; }
        float MaxForce { get; set; }
        bool CanRerun { get; }

        void AddData(int index, List<float> data);

        void ClearTestData();

        void FinishMeasurement();

        event System.EventHandler DataUpdated;
        event System.EventHandler DataFinished;
        event System.EventHandler MeasurementFinished;
        event System.EventHandler ResetUpdated;
        event EventHandler MaxForceChanged;
        void StopMeasurement();
        void SaveAndFinishMeasurement();
    }
}
