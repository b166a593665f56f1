/*
 * Builds an XVDS engine whose API calls are answered from in-memory category, datapoint and fault
 * tables, so the app's own XvdsClient can be connected through the app's connection service. The
 * constructor fills the tables and installs one handler per API call name. Each handler reads its
 * inputs from the argument array, writes its outputs back into the same array and returns a short
 * result. Use hands the host a factory for the client. Connect makes sure Use has run, connects,
 * and then pushes each fault through the client's callback. Commands and Responses are filled from
 * the app's threads and must be read under their locks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Dorvodor.Tests;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using Torlalor.Mobile.Model;

namespace Torlalor.Tests
{
    /// <summary>
    /// The app's own XVDS client (022) on a test engine behind IXvdsApi: one Torlalor engine module
    /// (1350) with trip, vehicle, life and live data categories, one diagnostic test and two fault codes.
    /// </summary>
    internal class FedVehicle
    {
        /// <summary>
        /// Written out on registration. Tests that raise client callbacks by hand pass 7, which has
        /// to match this value.
        /// </summary>
        private const int Handle = 7;

        public readonly XvdsEngine Engine;
        /// <summary>
        /// Every command the app runs on the engine, in call order. It is written under its lock
        /// because the app calls in from worker threads.
        /// </summary>
        public readonly List<VehicleAppCommand> Commands = new List<VehicleAppCommand>();
        /// <summary>
        /// Each UI message response, stored as the handler's first and second arguments joined by a
        /// colon, e.g. "0:207".
        /// </summary>
        public readonly List<string> Responses = new List<string>();
        private readonly IXvdsApi api;
        /// <summary>
        /// Handlers address a category by its index in this list, read from the argument array as a
        /// short.
        /// </summary>
        private readonly List<(XvdsCategoryType Type, string Symbol, string Description, (uint Id, int Udi, string Name, string Value, string Unit)[] Points)> categories =
            new List<(XvdsCategoryType, string, string, (uint, int, string, string, string)[])>();
        private readonly List<(string Description, string[] Attributes)> faults = new List<(string, string[])>();
        /// <summary>
        /// Datapoint ids are given out in the order points are added. The trip points get 100 and
        /// 101, vehicle speed 102, engine hours 103, engine speed 104, coolant temperature 105 and
        /// the cylinder cutout test 106.
        /// </summary>
        private uint nextId = 100;
        /// <summary>
        /// Connect calls Use only on its first call, so the client factory is registered once per
        /// FedVehicle.
        /// </summary>
        private bool used;

        public FedVehicle()
        {
            api = XvdsEngine.Create(out Engine);
            AddCategory(XvdsCategoryType.Manual, "MobileTripLife1", "Trip", ("Trip Distance", "120 mi"), ("Trip Fuel Used", "18 gal"));
            AddCategory(XvdsCategoryType.Manual, "MobileVehicleInfo", "Vehicle", ("Vehicle Speed", "0 mph"));
            AddCategory(XvdsCategoryType.Datapoint, "LIFEDATA", "Life", ("Total Engine Hours", "3500 h"));
            AddCategory(XvdsCategoryType.RealTimeData, "ENGINE", "Engine Data", ("Engine Speed", "650 rpm"), ("Coolant Temperature", "190 F"));
            AddCategory(XvdsCategoryType.Diagnostics, "TESTS", "Diagnostic Tests", ("Cylinder Cutout Test", "Ready"));
            // Attributes as the engine names them: SPN, FMI, FMI description, occurrences, active flag.
            faults.Add(("Engine Coolant Temperature", new[] { "110", "0", "Data valid but above normal range", "3", "1" }));
            faults.Add(("Engine Oil Pressure", new[] { "100", "1", "Data valid but below normal range", "3", "0" }));

            var names = new[] { "SPN", "FMI", "FMI_DESCRIPTION", "OCCURRENCES", "STATUS_FLAG" };
            // A snapshot taken after all categories are added. Points added to categories later
            // would not be found by the datapoint handlers.
            var points = categories.SelectMany(c => c.Points).ToList();
            var h = Engine.Handlers;
            // Handlers write their out values into the argument array in place and return a short
            // result, with 0 meaning success.
            h["WI_RegisterWithModuleInfo"] = a => { a[0] = Handle; return 0; };
            h["WI_GetApplicationDesc"] = a => { ((StringBuilder)a[1]).Append("Torlalor Engine"); return 0; };
            h["WI_GetVehicleCount"] = a => { a[1] = (short)1; return 0; };
            h["WI_RunVehicleAppCommand"] = a =>
            {
                var command = (VehicleAppCommand)a[1];
                lock (Commands)
                {
                    Commands.Add(command);
                }

                // Trip data updated, GUI support needed, all faults clearable.
                a[6] = command == VehicleAppCommand.UpdateTripData || command == VehicleAppCommand.DoesAppNeedGuiSupport || command == VehicleAppCommand.CanClearAllFaults ? 1 : 0;
                return 0;
            };
            h["WI_SendUIMsgResp"] = a => { lock (Responses) { Responses.Add(a[1] + ":" + a[2]); } return 0; };
            h["WI_GetCategoryCount"] = a => { a[2] = (short)categories.Count; return 0; };
            h["WI_GetCategoryType"] = a => { a[3] = categories[(short)a[2]].Type; return 0; };
            h["WI_GetCategoryVisibility"] = a => { a[3] = true; return 0; };
            // The description goes into the caller's StringBuilder, which is cleared first so a
            // reused buffer holds only this text. The symbol replaces the seventh argument.
            h["WI_GetCategoryBinInfo"] = a => { ((StringBuilder)a[4]).Clear().Append(categories[(short)a[2]].Description); a[6] = categories[(short)a[2]].Symbol; return 0; };
            h["WI_GetCategoryDatapointCount"] = a => { a[3] = (short)categories[(short)a[2]].Points.Length; return 0; };
            h["WI_GetCategoryDPIDsByIndex"] = a =>
            {
                var ids = categories[(short)a[2]].Points.Select(p => p.Id).ToArray();
                // CopyTo throws if the caller's id array is shorter than the category's point
                // count.
                ids.CopyTo((uint[])a[3], 0);
                a[4] = (short)ids.Length;
                return 0;
            };
            h["WI_GetDPStatus"] = a => { a[2] = true; a[3] = true; return 0; };
            // First throws for an id that is not in the tables. This is why a test wraps this
            // handler to answer id 0 with result 1.
            h["WI_GetDatapointBinInfo"] = a => { ((StringBuilder)a[3]).Clear().Append(points.First(p => p.Id == (uint)a[1]).Name); a[5] = "DP" + a[1]; return 0; };
            h["WI_GetDatapointValue"] = a => Text(a[4], points.First(p => p.Id == (uint)a[1]).Value);
            h["WI_GetDatapointAttribute"] = a =>
            {
                var point = points.First(p => p.Id == (uint)a[1]);
                switch ((XvdsAttribute)a[3])
                {
                    case XvdsAttribute.EnglishValue:
                    case XvdsAttribute.MetricValue:
                        return Text(a[5], point.Value);
                    case XvdsAttribute.Unit:
                    case XvdsAttribute.EnglishUnit:
                    case XvdsAttribute.MetricUnit:
                        return Text(a[5], point.Unit);
                    case XvdsAttribute.Udi:
                        return Text(a[5], point.Udi.ToString());
                    default:
                        // Any other attribute gets result 1, and the buffer is left untouched.
                        return 1;
                }
            };
            h["WI_GetVdsIdsFromUdiList"] = a =>
            {
                // A missing UDI yields the default tuple, whose Id is 0. The result is then 1,
                // although the ids that were found are still copied.
                var ids = ((int[])a[1]).Select(udi => points.FirstOrDefault(p => p.Udi == udi).Id).ToArray();
                ids.CopyTo((uint[])a[3], 0);
                return (short)(ids.All(id => id != 0) ? 0 : 1);
            };
            // Fault binary numbers are 1 and 2; the fault index is the number less one.
            h["WI_GetFaultCodeIndexByBinaryNumber"] = a => { a[5] = (short)((long)a[4] - 1); return 0; };
            h["WI_GetFaultCodeBinExtendedInfo"] = a => { ((StringBuilder)a[6]).Clear().Append(faults[(short)a[4]].Description); return 0; };
            h["WI_GetFaultCodeAttributeCount"] = a => { a[5] = (short)names.Length; return 0; };
            // The attribute name goes both into the text buffer and, as a symbol, into the tenth
            // argument.
            h["WI_GetFaultCodeAttributeBinInfo"] = a => { ((StringBuilder)a[7]).Clear().Append(names[(short)a[5]]); a[9] = names[(short)a[5]]; return 0; };
            // An attribute's id equals its index, so an id picks the name at the same position in
            // names.
            h["WI_GetFaultCodeAttributeIDByIndex"] = a => { a[4] = (short)a[3]; return 0; };
            // The fault index is the binary number less one, and the attribute id indexes
            // Attributes directly. For example, binary number 1 with id 0 gives "110", the first
            // fault's SPN.
            h["WI_GetScaledAttributeByID"] = a => Text(a[5], faults[(int)((long)a[2] - 1)].Attributes[(int)a[4]]);
        }

        public XvdsClient Client { get; private set; }

        /// <summary>The app's services now talk to this engine (they are made again).</summary>
        public void Use()
        {
            // The factory assigns Client each time the host runs it, so Client refers to the
            // client most recently built for this engine.
            TorlalorHost.UseXvdsClient(() => Client = new XvdsClient(api, new Torlalor.Mobile.Droid.Model.XvdsCallbacks(), null, "EN"));
            used = true;
        }

        /// <summary>The app's services talk to this engine (see Use); a connect through the app's own connection service follows (to the given modules found before the engine, if any), and the engine reports its faults.</summary>
        public void Connect(params AutoIdItem[] before)
        {
            if (!used)
            {
                Use();
            }

            var connection = SimpleIoc.Default.GetInstance<IConnectionService>();
            // The engine is appended after any modules passed in, so those keep their order ahead
            // of it.
            var engine = new AutoIdItem { ModuleId = 1350, IsVisible = true, EcuLongName = "Torlalor Engine", ApplicationName = "Torlalor Engine" };
            // Off the UI thread, as the app awaits it: the UI queue is not pumped while the test waits.
            Task.Run(() => connection.ConnectAsync(new List<AutoIdItem>(before) { engine })).Wait();

            // Each fault callback gets a valid native pointer with a data length of 0. The buffer
            // is freed in finally even if a callback throws.
            var data = Marshal.AllocHGlobal(1);
            try
            {
                // Binary numbers run from 1 to the fault count, matching the fault lookup that
                // subtracts one.
                for (var binNumber = 1; binNumber <= faults.Count; binNumber++)
                {
                    Client.CallbackFaultCodeReceived(Handle, 5, 900, binNumber, data, 0, 1);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// Returns 0 so a handler can return the helper's result directly.
        /// </summary>
        private static short Text(object buffer, string text)
        {
            ((StringBuilder)buffer).Clear().Append(text);
            return 0;
        }

        private void AddCategory(XvdsCategoryType type, string symbol, string description, params (string Name, string Value)[] values)
        {
            // Each display string is split at spaces. The first part is the value and the second,
            // if any, is the unit: "120 mi" gives "120" and "mi", while "Ready" gives "Ready" and
            // an empty unit.
            var points = values.Select(v =>
            {
                var id = nextId++;
                var parts = v.Value.Split(' ');
                // Every diagnostics point gets UDI 20001. Other points use their own id as their
                // UDI.
                return (id, type == XvdsCategoryType.Diagnostics ? 20001 : (int)id, v.Name, parts[0], parts.Length > 1 ? parts[1] : "");
            }).ToArray();
            categories.Add((type, symbol, description, points));
        }
    }
}
