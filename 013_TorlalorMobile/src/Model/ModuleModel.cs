/*
 * Wraps an IXvdsModule for display. Description, ModuleId, Protocol and SourceAddress read through
 * to the module on each get, with SourceAddress taken from EcuId rather than ModuleId. Parameters
 * starts empty for callers to fill, and Model and SerialNumber are plain settable values.
 */
using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
    public class ModuleModel
    {
        public ModuleModel(IXvdsModule module)
        {
            this.XvdsModule = module;
            Parameters = new List<DatapointModel>();
        }

        public IXvdsModule XvdsModule { get; private set; }

        public string Description
        {
            get { return XvdsModule.Name; }
        }

        public int ModuleId
        {
            get { return XvdsModule.ModuleId; }
        }

        public Protocol Protocol
        {
            get { return XvdsModule.Protocol; }
        }

        public List<DatapointModel> Parameters { get; private set; }

        public int SourceAddress
        {
            get { return XvdsModule.EcuId; }
        }

        public string Model { get; set; }
        public string SerialNumber { get; set; }
    }
}
