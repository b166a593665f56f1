/*
 * Relies entirely on the inherited base view model, contributing nothing beyond its constructor.
 */
using galratro.domain;
using MedicalMeasureDevice;
using HealthDataMgr.model;
using MedicalMeasureDevice.Onyx;
using HealthDataMgr;
using static HealthDataMgr.DataProcessingSystem;

namespace galratro.application
{
    public class BindOserioViewModel : BindMeasureDeviceViewModel
    {
        /// <summary>
        /// Forwards core and model unchanged to the base constructor.
        /// </summary>
        public BindOserioViewModel(AppCore core, DeviceIdentifier model) : base(core,model)
        {
   
        }
     

    }
}
