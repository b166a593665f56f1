/*
 * A subclass that only forwards its constructor arguments, so every binding step runs in the
 * inherited base view model.
 */
using galratro.domain;
using MedicalMeasureDevice;
using MedicalMeasureDevice.FORA;
using HealthDataMgr.model;
using MedicalMeasureDevice.Onyx;
using HealthDataMgr;
using static HealthDataMgr.DataProcessingSystem;

namespace galratro.application
{
    public class BindFORACloudViewModel : BindMeasureDeviceViewModel
    {
        /// <summary>
        /// Leaves core and model as given for the base constructor.
        /// </summary>
        public BindFORACloudViewModel(AppCore core, DeviceIdentifier model) : base(core,model)
        {
   
        }
     

    }
}
