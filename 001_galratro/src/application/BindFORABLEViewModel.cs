/*
 * Everything this class does comes from its base view model; it declares no members.
 */
using galratro.domain;
using HealthDataMgr.model;
using MedicalMeasureDevice.Onyx;
using HealthDataMgr;
using static HealthDataMgr.DataProcessingSystem;

namespace galratro.application
{
    public class BindFORABLEViewModel : BindMeasureDeviceViewModel
    {
        /// <summary>
        /// Passes core and model straight through to the base.
        /// </summary>
        public BindFORABLEViewModel(AppCore core, DeviceIdentifier model) : base(core,model)
        {
   
        }
     

    }
}
