/*
 * XvdsClient is tested against XvdsEngine, a fake whose Handlers dictionary maps API function
 * names to lambdas. Each lambda writes out-values into the argument array by position and returns
 * 0 for success. ClientWithRegisteredEngine installs those handlers, creates a module for engine
 * ECU 0, registers it and loads its information. The tests then read categories and datapoints, or
 * call the client's callback methods directly, and check that events reach the module's or the
 * client's subscribers. Disposing the client ends in a WI_Destroy call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Dorvodor.Xvds;
using Xunit;

namespace Dorvodor.Tests
{
    public class XvdsClientTests
    {
        /// <summary>
        /// The handle the fake gives at registration. Callbacks carrying this handle reach the
        /// module, and callbacks carrying any other handle are dropped.
        /// </summary>
        private const int Handle = 7;

        /// <summary>
        /// An engine with one vehicle whose real-time-data category "Engine" holds datapoints 101
        /// (Engine Speed, 1200 rpm / 1200 1/min) and 102 (hidden).
        /// </summary>
        private static XvdsClient ClientWithRegisteredEngine(out IXvdsModule module, out XvdsEngine engine)
        {
            var api = XvdsEngine.Create(out engine);
            var h = engine.Handlers;
            h["WI_RegisterWithModuleInfo"] = a => { a[0] = Handle; return 0; };
            h["WI_GetVehicleCount"] = a => { a[1] = (short)1; return 0; };
            h["WI_GetCategoryCount"] = a => { a[2] = (short)1; return 0; };
            h["WI_GetCategoryType"] = a => { a[3] = XvdsCategoryType.RealTimeData; return 0; };
            h["WI_GetCategoryVisibility"] = a => { a[3] = true; return 0; };
            h["WI_GetCategoryBinInfo"] = a => { ((StringBuilder)a[4]).Clear().Append("Engine"); a[6] = "ENG"; return 0; };
            h["WI_GetCategoryDatapointCount"] = a => { a[3] = (short)2; return 0; };
            h["WI_GetCategoryDPIDsByIndex"] = a => { ((uint[])a[3])[0] = 101; ((uint[])a[3])[1] = 102; return 0; };
            // a[2] is true only for id 101. This is why the category lists 102 but GetDatapoints
            // yields 101 alone.
            h["WI_GetDPStatus"] = a => { a[2] = (uint)a[1] == 101; a[3] = true; return 0; };
            h["WI_GetDatapointBinInfo"] = a =>
            {
                // The description text is written only for the long description, so the other
                // descriptions of the datapoint stay empty.
                if ((DescriptionType)a[2] == DescriptionType.Long)
                {
                    ((StringBuilder)a[3]).Clear().Append("Engine Speed");
                }

                a[5] = "ENGSPD";
                return 0;
            };
            h["WI_GetDatapointAttribute"] = a =>
            {
                var text = new Dictionary<XvdsAttribute, string>
                {
                    { XvdsAttribute.EnglishValue, "1200" }, { XvdsAttribute.MetricValue, "1200" },
                    { XvdsAttribute.EnglishUnit, "rpm" }, { XvdsAttribute.MetricUnit, "1/min" },
                };
                string value;
                // An attribute not in the table returns 1, a failure, instead of filling the
                // buffer.
                if (!text.TryGetValue((XvdsAttribute)a[3], out value))
                {
                    return 1;
                }

                ((StringBuilder)a[5]).Clear().Append(value);
                // a[7] reports the length of the text written into the buffer.
                a[7] = value.Length;
                return 0;
            };

            var client = new XvdsClient(api, null, "RP1210", "EN");
            module = client.CreateModule(new AutoIdItem { EcuId = 0, ModuleId = 1350, Protocol = Protocol.J1939, IsCritical = true });
            // Registration must succeed before UpdateModuleInformation can read the vehicle,
            // category and datapoint counts from the handlers above.
            Assert.True(module.Register(1, "127.0.0.1"));
            module.UpdateModuleInformation();
            return client;
        }

        [Fact]
        public void RegistersAModuleAndReadsItsCategoryDatapoints()
        {
            IXvdsModule module;
            XvdsEngine engine;
            using (var client = ClientWithRegisteredEngine(out module, out engine))
            {
                Assert.Same(module, client.Modules.Single());
                Assert.Equal(ConnectionStatus.VehicleConnected, module.ConnectionStatus);

                var category = module.GetCategories(XvdsCategoryType.RealTimeData).Single();
                Assert.Equal("Engine", category.Description);
                Assert.Equal("ENG", category.SymbolicName);

                var attributes = DatapointAttributes.EnglishValue | DatapointAttributes.MetricValue | DatapointAttributes.EnglishUnits | DatapointAttributes.MetricUnits;
                var datapoint = category.GetDatapoints(attributes).Single();
                Assert.Equal(101u, datapoint.Id);
                Assert.Equal("Engine Speed", datapoint.LongDescription);
                // ValueWithUnit is the value, a space, then the unit. English units are used until
                // UnitType is changed.
                Assert.Equal("1200 rpm", datapoint.ValueWithUnit);

                module.UnitType = UnitType.Metric;
                // The same datapoint object switches to the metric value and unit as soon as the
                // module's UnitType changes; nothing is read again.
                Assert.Equal("1200 1/min", datapoint.ValueWithUnit);
            }

            // Checked after the using block, because WI_Destroy is called when the client is
            // disposed.
            Assert.Contains("WI_Destroy", engine.Calls);
        }

        [Fact]
        public void DatapointCallbackReachesTheModulesSubscriber()
        {
            IXvdsModule module;
            XvdsEngine engine;
            using (var client = ClientWithRegisteredEngine(out module, out engine))
            {
                var received = new List<IXvdsDatapoint>();
                module.DatapointReceived += (sender, e) => received.Add(e.Datapoint);

                client.CallbackDatapointReceived(Handle, 101, 5000, NotificationType.NewValue, "4B0", "1200", "1200", "20");
                // Handle + 1 belongs to no registered module, so this callback raises nothing;
                // Assert.Single below depends on that.
                client.CallbackDatapointReceived(Handle + 1, 101, 5000, NotificationType.NewValue, "0", "0", "0", "0");

                var datapoint = Assert.Single(received);
                Assert.Equal(101u, datapoint.Id);
                Assert.Equal("1200", datapoint.Value);
                Assert.Equal(5000u, datapoint.Timestamp);
            }
        }

        [Fact]
        public void FaultCodeCallbackBuildsTheFaultFromItsAttributes()
        {
            IXvdsModule module;
            XvdsEngine engine;
            using (var client = ClientWithRegisteredEngine(out module, out engine))
            {
                var attributes = new[] { Tuple.Create("SPN", "110"), Tuple.Create("FMI", "0"), Tuple.Create("OCCURRENCES", "3"), Tuple.Create("STATUS_FLAG", "1") };
                var h = engine.Handlers;
                // The fault's attribute bins are read in index order: the attribute ID equals the
                // index, and the scaled value is looked up by that ID. Index 0 therefore yields
                // SPN "110", index 1 FMI "0", and so on.
                h["WI_GetFaultCodeIndexByBinaryNumber"] = a => { a[5] = (short)4; return 0; };
                h["WI_GetFaultCodeBinExtendedInfo"] = a => { ((StringBuilder)a[6]).Clear().Append("Coolant temperature high"); a[8] = "FC110"; return 0; };
                h["WI_GetFaultCodeAttributeCount"] = a => { a[5] = (short)attributes.Length; return 0; };
                h["WI_GetFaultCodeAttributeBinInfo"] = a => { ((StringBuilder)a[7]).Clear().Append("attribute"); a[9] = attributes[(short)a[5]].Item1; return 0; };
                h["WI_GetFaultCodeAttributeIDByIndex"] = a => { a[4] = (short)a[3]; return 0; };
                h["WI_GetScaledAttributeByID"] = a => { ((StringBuilder)a[5]).Clear().Append(attributes[(int)a[4]].Item2); return 0; };

                var faults = new List<IXvdsFaultCode>();
                client.FaultCodeReceived += (sender, e) => faults.Add(e.FaultCode);

                // The raw fault data lives in unmanaged memory and is freed right after the
                // callback. FaultData still equals the four bytes afterwards, so the fault keeps
                // its own copy.
                var data = Marshal.AllocHGlobal(4);
                try
                {
                    Marshal.Copy(new byte[] { 1, 2, 3, 4 }, 0, data, 4);
                    client.CallbackFaultCodeReceived(Handle, 5, 900, 0x6E00, data, 4, 1);
                }
                finally
                {
                    Marshal.FreeHGlobal(data);
                }

                var fault = Assert.Single(faults);
                Assert.True(fault.IsDefined);
                Assert.True(fault.IsActive);
                Assert.Equal("Coolant temperature high", fault.Description);
                Assert.Equal("110", fault.Spn.Value);
                Assert.Equal("0", fault.Fmi.Value);
                Assert.Equal("3", fault.Occurrences.Value);
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, fault.FaultData);
                // Besides raising the client-wide FaultCodeReceived event, the callback adds the
                // fault to the module it belongs to.
                Assert.Contains(fault, module.FaultCodes);
            }
        }
    }
}
