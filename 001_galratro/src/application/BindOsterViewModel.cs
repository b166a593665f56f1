/*
 * Declares no fields or methods, so its behavior matches the base view model exactly.
 */
using galratro.domain;
using HealthDataMgr.model;
using MedicalMeasureDevice.Onyx;
using HealthDataMgr;
using static HealthDataMgr.DataProcessingSystem;

namespace galratro.application
{
    public class BindOsterViewModel : BindMeasureDeviceViewModel
    {
        /// <summary>
        /// Core and model pass to the base unchanged.
        /// </summary>
        public BindOsterViewModel(AppCore core, DeviceIdentifier model) : base(core,model)
        {
   
        }
     

    }
}
