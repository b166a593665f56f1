/*
 * Wraps an IXvdsFaultCode for binding, reading each text property from the fault's sub-values on
 * every get. ModuleId and Protocol prefer the reporting ECU values carried on the fault and fall
 * back to the owning module's values.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
    public class FaultModel : ObservableObject
    {
        /// <summary>
        /// Read-only. The constructor stores it unchecked, and every property dereferences it.
        /// </summary>
        readonly IXvdsFaultCode fault;

        public FaultModel(IXvdsFaultCode fault)
        {
            this.fault = fault;
        }

        public IXvdsFaultCode XvdsFault
        {
            get { return fault; }
        }

        public string Spn
        {
            get { return fault.Spn.Value; }
        }

        public string Description
        {
            get { return fault.Description; }
        }

        public string Fmi
        {
            get { return fault.Fmi.Value; }
        }

        public string FmiDescription
        {
            get { return fault.FmiDescription.Value; }
        }

        public string Id
        {
            get { return fault.Id.Value; }
        }

        public string IdType
        {
            get { return fault.IdType.Value; }
        }

        public string Status
        {
            get { return fault.Status.Value; }
        }

        public bool IsActive
        {
            get { return fault.IsActive; }
        }

        public int ModuleId
        {
            get
            {
                // When the reporting source address parses as an int it wins, so "3" gives 3. An
                // empty or non-numeric value falls back to the module's EcuId.
                if (!string.IsNullOrEmpty(fault.ReportingEcuSourceAddress.Value))
                {
                    int ecuId = 0;
                    if (int.TryParse(fault.ReportingEcuSourceAddress.Value, out ecuId))
                    {
                        return ecuId;
                    }
                }
                return fault.Module.EcuId;
            }
        }

        public string Occurrences
        {
            get { return fault.Occurrences.Value; }
        }

        public Protocol Protocol
        {
            get
            {
                if (!string.IsNullOrEmpty(fault.ReportingEcuProtocol.Value))
                {
                    int protocol = 0;
                    if (int.TryParse(fault.ReportingEcuProtocol.Value, out protocol))
                    {
                        // The cast accepts any int, so a number with no matching Protocol member
                        // still comes back as that raw value.
                        return (Protocol)protocol;
                    }
                }
                return fault.Module.Protocol;
            }
        }
    }

}
