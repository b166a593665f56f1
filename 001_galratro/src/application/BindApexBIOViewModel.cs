/*
 * Adds no state or behavior of its own; all binding logic comes from the base view model.
 */
using galratro.domain;
using HealthDataMgr.model;
using MedicalMeasureDevice.Onyx;
using HealthDataMgr;
using static HealthDataMgr.DataProcessingSystem;

namespace galratro.application
{
    public class BindApexBIOViewModel : BindMeasureDeviceViewModel
    {
        /// <summary>
        /// Hands core and model unchanged to the base constructor.
        /// </summary>
        public BindApexBIOViewModel(AppCore core, DeviceIdentifier model) : base(core,model)
        {
   
        }
     

    }
}
