using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using Moq;
using Torlalor.Mobile.Model;

namespace Torlalor.Tests
{
    /// <summary>
    /// An XVDS client fed by the test: one registered Torlalor engine module (1350) with trip,
    /// life, vehicle and live data categories, one diagnostic test and two fault codes.
    /// </summary>
    internal class FedVehicle
    {
        private delegate void RefBool(VehicleAppCommand command, ref bool result);

        public readonly Mock<IXvdsClient> Client = new Mock<IXvdsClient> { DefaultValue = DefaultValue.Mock };
        public readonly Mock<IXvdsModule> Engine = new Mock<IXvdsModule> { DefaultValue = DefaultValue.Mock };
        public readonly List<Mock<IXvdsFaultCode>> Faults = new List<Mock<IXvdsFaultCode>>();
        private readonly List<IXvdsCategory> categories = new List<IXvdsCategory>();
        private uint nextId = 100;

        public FedVehicle()
        {
            Engine.SetupGet(m => m.ModuleId).Returns(1350);
            Engine.SetupGet(m => m.Name).Returns("Torlalor Engine");
            Engine.SetupGet(m => m.ApplicationName).Returns("Torlalor Engine");
            Engine.SetupGet(m => m.EcuId).Returns(0);
            Engine.SetupGet(m => m.Protocol).Returns(Protocol.Mdi);
            Engine.SetupGet(m => m.NeedsGuiSupport).Returns(true);
            Engine.SetupGet(m => m.Registered).Returns(true);
            Engine.SetupGet(m => m.CanClearAllFaults).Returns(true);
            Engine.SetupGet(m => m.UnitType).Returns(UnitType.English);
            Engine.Setup(m => m.Register(It.IsAny<short>(), It.IsAny<string>(), It.IsAny<int>())).Returns(true);
            Engine.Setup(m => m.RunVehicleAppCommand(VehicleAppCommand.UpdateTripData, ref It.Ref<bool>.IsAny))
                .Callback(new RefBool((VehicleAppCommand c, ref bool updated) => updated = true))
                .Returns(XvdsResult.Success);
            Engine.Setup(m => m.GetCategories(It.IsAny<XvdsCategoryType>(), It.IsAny<bool>()))
                .Returns((XvdsCategoryType type, bool visible) => categories.Where(c => c.Type == type).ToList());
            Engine.Setup(m => m.GetCategories(It.IsAny<XvdsCategoryType>()))
                .Returns((XvdsCategoryType type) => categories.Where(c => c.Type == type).ToList());
            Engine.SetupGet(m => m.FaultCodes).Returns(() => Faults.Select(f => f.Object).ToList());
            Engine.Setup(m => m.GetDatapoint(It.IsAny<Udi>())).Returns((Udi udi) => null);

            AddCategory(XvdsCategoryType.Manual, "MobileTripLife1", "Trip", ("Trip Distance", "120 mi"), ("Trip Fuel Used", "18 gal"));
            AddCategory(XvdsCategoryType.Manual, "MobileVehicleInfo", "Vehicle", ("Vehicle Speed", "0 mph"));
            AddCategory(XvdsCategoryType.Datapoint, "LIFEDATA", "Life", ("Total Engine Hours", "3500 h"));
            AddCategory(XvdsCategoryType.RealTimeData, "ENGINE", "Engine Data", ("Engine Speed", "650 rpm"), ("Coolant Temperature", "190 F"));
            AddCategory(XvdsCategoryType.Diagnostics, "TESTS", "Diagnostic Tests", ("Cylinder Cutout Test", "Ready"));

            AddFault("Engine Coolant Temperature", "110", "0", "Data valid but above normal range", true);
            AddFault("Engine Oil Pressure", "100", "1", "Data valid but below normal range", false);

            Client.SetupGet(c => c.Modules).Returns(() => new List<IXvdsModule> { Engine.Object });
            Client.Setup(c => c.CreateModule(It.IsAny<AutoIdItem>())).Returns(Engine.Object);
        }

        /// <summary>The app's services now talk to this client; a connect through the app's own connection service follows.</summary>
        public void Connect()
        {
            TorlalorHost.UseXvdsClient(Client.Object);
            var connection = SimpleIoc.Default.GetInstance<IConnectionService>();
            // Off the UI thread, as the app awaits it: the UI queue is not pumped while the test waits.
            Task.Run(() => connection.ConnectAsync(new List<AutoIdItem> { new AutoIdItem { ModuleId = 1350, IsVisible = true } })).Wait();
        }

        private void AddCategory(XvdsCategoryType type, string symbolicName, string description, params (string Name, string Value)[] values)
        {
            var category = new Mock<IXvdsCategory> { DefaultValue = DefaultValue.Mock };
            var datapoints = new List<IXvdsDatapoint>();
            foreach (var (name, value) in values)
            {
                var datapoint = new Mock<IXvdsDatapoint> { DefaultValue = DefaultValue.Mock };
                var id = nextId++;
                datapoint.SetupGet(d => d.Id).Returns(id);
                datapoint.SetupGet(d => d.Udi).Returns(type == XvdsCategoryType.Diagnostics ? 20001 : (int)id);
                datapoint.SetupGet(d => d.Name).Returns(name);
                datapoint.SetupGet(d => d.LongDescription).Returns(name);
                datapoint.SetupGet(d => d.Value).Returns(value.Split(' ')[0]);
                datapoint.SetupGet(d => d.Units).Returns(value.Contains(" ") ? value.Split(' ')[1] : null);
                datapoint.SetupGet(d => d.ValueWithUnit).Returns(value);
                datapoint.SetupGet(d => d.IsValidValue).Returns(true);
                datapoint.SetupGet(d => d.Module).Returns(Engine.Object);
                datapoint.SetupGet(d => d.Category).Returns(() => category.Object);
                datapoints.Add(datapoint.Object);
            }

            category.SetupGet(c => c.Type).Returns(type);
            category.SetupGet(c => c.SymbolicName).Returns(symbolicName);
            category.SetupGet(c => c.Description).Returns(description);
            category.SetupGet(c => c.Module).Returns(Engine.Object);
            category.Setup(c => c.GetDatapoints()).Returns(datapoints);
            category.Setup(c => c.GetDatapoints(It.IsAny<DatapointAttributes>())).Returns(datapoints);
            category.Setup(c => c.GetDatapoints(It.IsAny<DatapointAttributes>(), It.IsAny<bool>(), It.IsAny<bool>())).Returns(datapoints);
            categories.Add(category.Object);
        }

        private void AddFault(string description, string spn, string fmi, string fmiDescription, bool active)
        {
            var fault = new Mock<IXvdsFaultCode> { DefaultValue = DefaultValue.Mock };
            fault.SetupGet(f => f.Description).Returns(description);
            fault.SetupGet(f => f.Spn).Returns(new FaultCodeAttribute("SPN", "Spn", spn));
            fault.SetupGet(f => f.Fmi).Returns(new FaultCodeAttribute("FMI", "Fmi", fmi));
            fault.SetupGet(f => f.FmiDescription).Returns(new FaultCodeAttribute("FMI description", "FmiDescription", fmiDescription));
            fault.SetupGet(f => f.Id).Returns(new FaultCodeAttribute("Id", "Id", spn + "-" + fmi));
            fault.SetupGet(f => f.Occurrences).Returns(new FaultCodeAttribute("Occurrences", "Occurrences", "3"));
            fault.SetupGet(f => f.IsActive).Returns(active);
            fault.SetupGet(f => f.Module).Returns(Engine.Object);
            fault.Setup(f => f.Clear()).Returns(true);
            Faults.Add(fault);
        }
    }
}
