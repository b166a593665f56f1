/*
 * Runs one diagnostic test from a number the user types, and tracks it through the Starting,
 * Active, Stopping, Completed, Inactive and Error states. ParseMessage handles three message
 * kinds: one sets up the test (datapoint id, category, test id and argument limits), and the other
 * two acknowledge or reject a command. Start and stop send message responses through the module.
 * The next state then comes from those acknowledgements, or from a category datapoint whose
 * description contains "status" if one exists. Appearing builds and subscribes the category's
 * datapoints and disappearing unsubscribes them, while FanOverride also uses a timer to end
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Dorvodor.Rp1210;
using Dorvodor.Xvds;
using ITimer = Torlalor.Mobile.Model.ITimer;

namespace Torlalor.Mobile.ViewModel
{
    /// <summary>
    /// Test, Dialog, Log, Dispatcher and NavigationService come from the base class; this class
    /// adds the argument entry and the state machine on top of them.
    /// </summary>
    public class DiagTestVariableArgumentViewModel : DiagnosticTestViewModel, IGxViewModel
    {
        /// <summary>
        /// Compared against the id parsed from the setup message; any other parsed id is stored as
        /// an unnamed value and takes the default paths in every switch and comparison.
        /// </summary>
        public enum VariableArgumentTestId
        {
            FanOverride = 0x10,
            DefDoserAirSolenoidClick = 0x37,
        }

        private readonly IDispatchOnUIThread dispatcher;
        private readonly ITimer timer;

        private VariableArgumentTestId testId;
        /// <summary>
        /// Id of the datapoint whose long description becomes Description when the view is
        /// populated.
        /// </summary>
        private uint vdsid;
        /// <summary>
        /// Category whose datapoints fill Datapoints and from which statusDatapoint is chosen.
        /// </summary>
        private int associatedCategoryId;
        private int maxArgumentLength;
        private string description;
        private string argument;
        private string argumentLabel;
        private string range;
        private string status;
        /// <summary>
        /// When non-null, this datapoint's value decides TestStatus and the acknowledgement
        /// messages no longer change state.
        /// </summary>
        private DatapointModel statusDatapoint;
        /// <summary>
        /// Flipped on each acknowledgement when there is no status datapoint, so acknowledgements
        /// alternate between starting and ending the test.
        /// </summary>
        private bool fanOverrideTestActive;                     // The test used for FanOverride is a toggle test.
        private RelayCommand startTestCommand;
        private RelayCommand stopTestCommand;
        private VariableArgumentTestStatus testStatus;
        /// <summary>
        /// Stays null until a setup message has been parsed.
        /// </summary>
        private List<NumericTestArgument> testArguments;
        /// <summary>
        /// Set by acknowledgement or rejection messages and waited on by OnQuitTest; it starts
        /// unsignalled and each successful wait consumes one signal.
        /// </summary>
        private AutoResetEvent responseReceivedEvent;

        public DiagTestVariableArgumentViewModel(
            IDispatchOnUIThread dispatcher,
            IGxService gxService,
            ILogService log,
            IModuleService moduleService,
            IDialogService dialog,
            IProgressDialogService progressDialog,
            ITimer timer)
            : base(dialog, gxService, log, moduleService, progressDialog)
        {
            this.dispatcher = dispatcher;
            this.timer = timer;

            Datapoints = new ObservableCollection<DatapointModel>();
            Title = Strings.DiagnosticTests;

            responseReceivedEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Raised once for each non-status datapoint when the list is rebuilt, and again whenever a
        /// subscribed value for it arrives.
        /// </summary>
        public event EventHandler<DatapointModel> ValueChanged;

        public string Description
        {
            get
            {
                return description;
            }
            private set
            {
                Set(ref description, value);
            }
        }

        /// <summary>
        /// Matches the state half of StartTestCommand's can-execute check; the TestStatus setter
        /// raises its change notification.
        /// </summary>
        public bool ReadyForUserInput
        {
            get
            {
                return testStatus == VariableArgumentTestStatus.Inactive
                    || testStatus == VariableArgumentTestStatus.Completed;
            }
        }

        public string Argument
        {
            get
            {
                return argument;
            }
            set
            {
                // Set returns true only on a real change, and only then does the start command
                // re-check whether Argument is empty.
                if (Set(ref argument, value))
                {
                    StartTestCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string ArgumentLabel
        {
            get
            {
                return argumentLabel;
            }
            set
            {
                Set(ref argumentLabel, value);
            }
        }

        public string Range
        {
            get
            {
                return range;
            }
            set
            {
                Set(ref range, value);
            }
        }

        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                Set(ref status, value);
            }
        }

        public int MaxArgumentLength
        {
            get
            {
                return maxArgumentLength;
            }
            set
            {
                Set(ref maxArgumentLength, value);
            }
        }

        public ObservableCollection<DatapointModel> Datapoints
        {
            get;
            private set;
        }

        public VariableArgumentTestStatus TestStatus
        {
            get
            {
                return testStatus;
            }
            set
            {
                // Dependent notifications fire only on a real change of state.
                if (Set(ref testStatus, value))
                {
                    RaisePropertyChanged(() => ReadyForUserInput);
                    StartTestCommand.RaiseCanExecuteChanged();
                    StopTestCommand.RaiseCanExecuteChanged();
                }

                // Runs even when the state is unchanged, so the text refreshes on every
                // assignment; an Error can then show a newer status datapoint value.
                UpdateStatusText(value);
            }
        }

        public RelayCommand StartTestCommand
        {
            get
            {
                // Created on first access; it can execute only when the state is Inactive or
                // Completed and Argument is not empty.
                return startTestCommand ?? (startTestCommand = new RelayCommand(() =>
                {
                    if (ArgumentIsInRange()) // check the input to make sure it's in range, if it is go ahead, otherwise tell the user the arguement is invalid 
                    {
                        StartTest();
                    }
                    else
                    {
                        Dialog.ShowMessage(string.Format(Strings.ArgumentOutOfRange, Argument), Strings.OutOfRange);
                        // Clearing the text also disables the command until the user types again.
                        Argument = null;
                    }
                }, () => (TestStatus == VariableArgumentTestStatus.Inactive || TestStatus == VariableArgumentTestStatus.Completed)
                && !string.IsNullOrEmpty(Argument)));
            }
        }

        public RelayCommand StopTestCommand
        {
            get
            {
                // Enabled only while the test is Active.
                return stopTestCommand ?? (stopTestCommand = new RelayCommand(() =>
                {
                    StopTest();
                }, () => (TestStatus == VariableArgumentTestStatus.Active)));
            }
        }

        /// <summary>
        /// The first split field picks the message kind. An empty message or empty first field is
        /// ignored, and kinds other than the three below do nothing.
        /// </summary>
        public void ParseMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            string[] fields = XvdsClient.SplitXvdsMessage(message);

            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int fieldIndex = 0;

            switch (int.Parse(fields[fieldIndex++]))
            {
                case 201:
                    // The setup work runs on the UI thread because it assigns bound properties.
                    dispatcher.Invoke(() =>
                    {
                        // The status datapoint is chosen again from the category the next time the
                        // view is populated.
                        statusDatapoint = null;
                        TestStatus = VariableArgumentTestStatus.Inactive;

                        // Index 1 is skipped, so the layout is kind, unread field, vdsid, category
                        // id, test id, argument count, then the argument records read by
                        // ReadTestArguments.
                        fieldIndex = 2;
                        vdsid = uint.Parse(fields[fieldIndex++]);
                        associatedCategoryId = int.Parse(fields[fieldIndex++]);
                        testId = (VariableArgumentTestId)int.Parse(fields[fieldIndex++]);

                        int numberOfArguments = int.Parse(fields[fieldIndex++]);

                        // Parse the test arguments.
                        testArguments = ReadTestArguments(numberOfArguments, fields, ref fieldIndex);
                        NumericTestArgument argument = testArguments.FirstOrDefault();
                        if (argument != null)
                        {
                            // Only the first argument sets the display; for example Min 0, Max 600
                            // and units "s" give Range "0 - 600 s" and MaxArgumentLength 3, the
                            // digit count of "600".
                            Range = string.Format("{0} - {1} {2}", argument.Min, argument.Max, argument.Units);
                            MaxArgumentLength = argument.Max.ToString().Length;
                        }
                    });
                    break;

                case 206:
                    // The event is set before the dispatched block so that a waiter in OnQuitTest
                    // is released whatever that block does.
                    responseReceivedEvent.Set();

                    dispatcher.Invoke(() =>
                    {
                        // When a status datapoint exists, it reports the state, so the
                        // acknowledgement is used only when there is none.
                        if (statusDatapoint == null && testId == VariableArgumentTestId.FanOverride)
                        {
                            // Toggle example: the first acknowledgement makes the test Active and
                            // starts the timer, and the second makes it Completed and stops the
                            // timer.
                            fanOverrideTestActive = !fanOverrideTestActive;
                            TestStatus = fanOverrideTestActive ? VariableArgumentTestStatus.Active : VariableArgumentTestStatus.Completed;
                            UpdateTimer();
                        }
                        else if (statusDatapoint == null && TestStatus == VariableArgumentTestStatus.Starting)
                        {
                            TestStatus = VariableArgumentTestStatus.Active;
                        }
                        else if (statusDatapoint == null && TestStatus == VariableArgumentTestStatus.Stopping)
                        {
                            TestStatus = VariableArgumentTestStatus.Completed;
                        }
                    });

                    break;

                case 217:
                    // A rejection also releases any waiter in OnQuitTest.
                    responseReceivedEvent.Set();

                    dispatcher.Invoke(() =>
                    {
                        if (statusDatapoint == null)
                        {
                            if (testId == VariableArgumentTestId.FanOverride)
                            {
                                // Clearing the toggle makes the next acknowledgement start the fan
                                // test again instead of ending it.
                                fanOverrideTestActive = false;
                            }

                            TestStatus = VariableArgumentTestStatus.Error;
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Starts the timer while the fan test is on and ends the test when it is off; for example,
        /// Argument "30" gives a 30000 ms interval. Text that is not a whole number starts no
        /// timer.
        /// </summary>
        private void UpdateTimer()
        {
            if (testId == VariableArgumentTestId.FanOverride)
            {
                if (fanOverrideTestActive)
                {
                    int seconds;
                    if (int.TryParse(Argument, out seconds))
                    {
                        StartTimer(seconds * 1000);
                    }
                }
                else
                {
                    StopTimer();
                    TestStatus = VariableArgumentTestStatus.Completed;
                }
            }
        }

        private void StartTimer(int interval)
        {
            // The guard keeps the handler from being attached twice; while the timer runs, a new
            // interval is ignored.
            if (!timer.Enabled)
            {
                timer.Elapsed += Timer_Elapsed;
                timer.Interval = interval;
                timer.Start();
            }
        }

        private void StopTimer()
        {
            // Detaching here lets the next StartTimer attach the handler exactly once.
            timer.Elapsed -= Timer_Elapsed;
            timer.Stop();
        }

        /// <summary>
        /// On expiry, clearing the toggle and calling UpdateTimer stops the timer and marks the
        /// test Completed.
        /// </summary>
        private void Timer_Elapsed(object sender, Model.ElapsedEventArgs e)
        {
            if (testId == VariableArgumentTestId.FanOverride)
            {
                dispatcher.Invoke(() =>
                {
                    fanOverrideTestActive = false;
                    UpdateTimer();
                });
            }
        }


        /// <summary>
        /// Holds one argument record of type 1; Description stays empty until OnViewWillAppear
        /// reads it from the module.
        /// </summary>
        private class NumericTestArgument : GalaSoft.MvvmLight.ObservableObject
        {
            public NumericTestArgument(int vdsid, int min, int max, string units)
            {
                this.Vdsid = (uint)vdsid;
                this.Min = min;
                this.Max = max;
                this.Units = units;
            }

            public uint Vdsid
            {
                get;
                private set;
            }

            public int Min
            {
                get;
                private set;
            }

            public int Max
            {
                get;
                private set;
            }

            public string Units
            {
                get;
                private set;
            }

            public string Description
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Reads argument records starting at index and advances the caller's index past what it
        /// read. A type 1 record uses five fields, for example "7","1","0","600","s" for id 7 with
        /// range 0 to 600 s. Other types add nothing and read nothing past the type field.
        /// </summary>
        private List<NumericTestArgument> ReadTestArguments(int numberOfArguments, string[] fields, ref int index)
        {
            List<NumericTestArgument> arguments = new List<NumericTestArgument>();

            for (int i = 0; i < numberOfArguments; i++)
            {
                int argumentVdsid = int.Parse(fields[index++]);
                int type = int.Parse(fields[index++]);

                switch (type)
                {
                    case 1:
                        int min;
                        if (int.TryParse(fields[index++], out min))
                        {
                            int max;
                            if (int.TryParse(fields[index++], out max))
                            {
                                string units = fields[index++];
                                arguments.Add(new NumericTestArgument(argumentVdsid, min, max, units));
                            }
                        }
                        break;

                    case 2:
                        continue;

                    case 3:
                        continue;
                }
            }

            return arguments;
        }

        /// <summary>
        /// If the test is Active, this sends a stop and blocks for up to 1000 ms for a reply. Reset
        /// first discards any earlier signal, so only a reply after this stop counts. The base quit
        /// runs whether or not the reply arrives.
        /// </summary>
        protected override Task OnQuitTest()
        {
            if (TestStatus == VariableArgumentTestStatus.Active)
            {
                responseReceivedEvent.Reset();
                StopTest();

                Log.WriteLine("Waiting for StopTest response...");
                if (responseReceivedEvent.WaitOne(1000))
                {
                    Log.WriteLine("StopTest response received within timeout period");
                }
                else
                {
                    Log.WriteLine("Timeout occurred waiting for StopTest response");
                }
            }

            return base.OnQuitTest();
        }

        protected override void OnViewWillAppear()
        {
            base.OnViewWillAppear();

            // The view is rebuilt only when arriving from a page other than this one or the
            // preconditions page; returning from those keeps the current list and status.
            if (NavigationService.CurrentPageKey != "DiagTestVariableArgumentPageKey" && NavigationService.CurrentPageKey != "PreconditionsPageKey")
            {
                // Initialize the datapoints.
                IXvdsDatapoint datapoint = Test.XvdsModule.CreateDatapoint(vdsid);
                datapoint.UpdateDescriptions();
                Description = datapoint.LongDescription;

                if (testArguments != null)
                {
                    foreach (NumericTestArgument argument in testArguments)
                    {
                        IXvdsDatapoint testArgumentDatapoint = Test.XvdsModule.CreateDatapoint(argument.Vdsid);
                        testArgumentDatapoint.UpdateDescriptions();
                        argument.Description = testArgumentDatapoint.LongDescription;

                        // Only the first argument sets the label, matching Range and the range
                        // check, which also use the first argument.
                        if (argument == testArguments[0])
                        {
                            if (testId == VariableArgumentTestId.DefDoserAirSolenoidClick)
                            {
                                ArgumentLabel = Strings.DefDoserAirSolenoidClickTestArgumentHeader;
                            }
                            else
                            {
                                ArgumentLabel = string.Format("{0}:", argument.Description);
                            }
                        }
                    }
                }

                // The old collection is replaced instead of cleared.
                Datapoints = new ObservableCollection<DatapointModel>();
                foreach (DatapointModel model in GetDatapoints())
                {
                    // A datapoint whose description contains "status" in any case is kept apart
                    // from the list and sets the state at once; if several match, the last one
                    // wins.
                    if (model.LongDescription.IndexOf("status", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        statusDatapoint = model;
                        UpdateTestStatus();
                    }
                    else
                    {
                        Datapoints.Add(model);

                        if (ValueChanged != null)
                        {
                            ValueChanged(this, model);
                        }
                    }
                }
            }

            // Always reattached here because OnViewWillDisappear always detaches it, including
            // when the rebuild above was skipped.
            Test.XvdsModule.DatapointReceived += XvdsModule_DatapointReceived;
            SubscribeDatapoints();
        }

        protected override void OnViewWillDisappear()
        {
            base.OnViewWillDisappear();
            UnsubscribeDatapoints();
            Test.XvdsModule.DatapointReceived -= XvdsModule_DatapointReceived;
        }

        /// <summary>
        /// Returns an empty list when the category is not found; each datapoint's value with units
        /// and its descriptions are refreshed before it is wrapped.
        /// </summary>
        private List<DatapointModel> GetDatapoints()
        {
            List<DatapointModel> models = new List<DatapointModel>();
            IXvdsCategory category = Test.XvdsModule.GetCategoryById(associatedCategoryId);

            if (category != null)
            {
                foreach (IXvdsDatapoint datapoint in category.GetDatapoints())
                {
                    datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                    datapoint.UpdateDescriptions();

                    DatapointModel model = new DatapointModel(datapoint)
                    {
                        Value = datapoint.Value
                    };

                    models.Add(model);
                }
            }

            return models;
        }

        /// <summary>
        /// List entries without a module datapoint are left out; the status datapoint is subscribed
        /// on its own because it is not in Datapoints.
        /// </summary>
        private void SubscribeDatapoints()
        {
            List<IXvdsDatapoint> datapoints = Datapoints.Where(o => o.XvdsDatapoint != null).Select(o => o.XvdsDatapoint).ToList();
            Test.XvdsModule.SubscribeDatapoints(datapoints);
            statusDatapoint?.XvdsDatapoint?.Subscribe();
        }

        private void UnsubscribeDatapoints()
        {
            List<IXvdsDatapoint> datapoints = Datapoints.Where(o => o.XvdsDatapoint != null).Select(o => o.XvdsDatapoint).ToList();
            Test.XvdsModule.UnsubscribeDatapoints(datapoints);
            statusDatapoint?.XvdsDatapoint?.Unsubscribe();
        }

        /// <summary>
        /// Updates are matched by datapoint id. A list entry gets its new value with unit, the
        /// status datapoint gets its raw value and updates the state, and any other id is only
        /// logged.
        /// </summary>
        private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            Log.WriteLine(string.Format("DiagTestVariableArgumentViewModel.DatapointReceived: {0} {1}", e.Datapoint.LongDescription, e.Datapoint.Value));
            DatapointModel datapoint = Datapoints.SingleOrDefault(o => o.XvdsDatapoint.Id == e.Datapoint.Id);

            if (datapoint != null)
            {
                Dispatcher.Invoke(() =>
                {
                    datapoint.ValueWithUnit = e.Datapoint.ValueWithUnit;

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, datapoint);
                    }
                });
            }
            else
            {
                if (statusDatapoint?.XvdsDatapoint.Id == e.Datapoint.Id)
                {
                    Dispatcher.Invoke(() =>
                    {
                        statusDatapoint.Value = e.Datapoint.Value;
                        UpdateTestStatus();
                    });
                }
            }
        }

        /// <summary>
        /// For Error, the text is the fixed fan message for FanOverride, otherwise the status
        /// datapoint's raw value if one exists, otherwise the generic failure text.
        /// </summary>
        private void UpdateStatusText(VariableArgumentTestStatus testStatus)
        {
            switch (testStatus)
            {
                case VariableArgumentTestStatus.Unknown:
                    Status = null;
                    break;

                case VariableArgumentTestStatus.Active:
                    if (testId == VariableArgumentTestId.FanOverride)
                    {
                        Status = Strings.TestInProgress;
                    }
                    else
                    {
                        Status = Strings.TestActive;
                    }
                    break;

                case VariableArgumentTestStatus.Inactive:
                    Status = Strings.TestInactive;
                    break;

                case VariableArgumentTestStatus.Error:
                    if (testId == VariableArgumentTestId.FanOverride)
                    {
                        Status = Strings.FanOverrideTestFailed;
                    }
                    else if (statusDatapoint != null)
                    {
                        Status = statusDatapoint.Value;
                    }
                    else
                    {
                        Status = Strings.TestFailed;
                    }
                    break;

                case VariableArgumentTestStatus.Starting:
                    Status = Strings.StartingTest;
                    break;

                case VariableArgumentTestStatus.Stopping:
                    Status = Strings.StoppingTest;
                    break;

                case VariableArgumentTestStatus.Completed:
                    Status = Strings.TestCompleted;
                    break;
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: "Active" and "Inactive" map directly, and
        /// any other value, including null, becomes Error.
        /// </summary>
        private void UpdateTestStatus()
        {
            if (statusDatapoint != null)
            {
                switch (statusDatapoint.Value)
                {
                    case "Active":
                        TestStatus = VariableArgumentTestStatus.Active;
                        break;

                    case "Inactive":
                        TestStatus = VariableArgumentTestStatus.Inactive;
                        break;

                    default:
                        TestStatus = VariableArgumentTestStatus.Error;
                        break;
                }
            }
        }

        private void StartTest()
        {
            TestStatus = VariableArgumentTestStatus.Starting;
            // The command value is written as a decimal integer, followed by '§' and the argument
            // text as typed; for example Argument "30" ends the message with "§30".
            string message = string.Format("{0:d}§{1:s}", GxTestCommand.StartTestButtonClicked, Argument);
            Log.WriteLine(string.Format("Sending message response: {0}", message));
            Test.XvdsModule.SendMessageResponse(0x0000, message);

            // With a status datapoint the acknowledgement does not move the state, so the
            // datapoint is polled instead.
            if (statusDatapoint != null)
            {
                WaitForTestActiveAsync();
            }
        }

        /// <summary>
        /// The stop message holds only the command number; the state stays Stopping until an
        /// acknowledgement or a status datapoint value changes it.
        /// </summary>
        private void StopTest()
        {
            TestStatus = VariableArgumentTestStatus.Stopping;
            string message = string.Format("{0:d}", GxTestCommand.StopTest);
            Log.WriteLine(string.Format("Sending message response: {0}", message));
            Test.XvdsModule.SendMessageResponse(0x0000, message);
        }

        /// <summary>
        /// Bounds are inclusive and the text is parsed as a double. With limits 0 to 600, "600"
        /// passes while "601" and "abc" fail, and it fails whenever no argument was parsed.
        /// </summary>
        private bool ArgumentIsInRange()
        {
            NumericTestArgument argument = testArguments.FirstOrDefault();
            if (argument == null)
            {
                return false;
            }

            double value;
            if (!double.TryParse(Argument, out value))
            {
                return false;
            }

            if (value < argument.Min || value > argument.Max)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The loop body runs with attempt values 0 to 20, which gives 21 checks about 100 ms
        /// apart, roughly 2.1 s. If "Active" never appears, the failure text stays for 2 s. Setting
        /// Inactive then replaces it with the inactive text through UpdateStatusText.
        /// </summary>
        private async void WaitForTestActiveAsync()
        {
            await Task.Run(async () =>
            {
                int attempt = 0;
                bool testInitiated = false;
                do
                {
                    if (statusDatapoint.Value == "Active")
                    {
                        testInitiated = true;
                        break;
                    }

                    await Task.Delay(100);
                }
                while (attempt++ < 20);

                if (!testInitiated)
                {
                    dispatcher.Invoke(() =>
                    {
                        Status = Strings.TestFailedToInitiate;
                    });

                    await Task.Delay(2000);

                    dispatcher.Invoke(() =>
                    {
                        TestStatus = VariableArgumentTestStatus.Inactive;
                    });
                }
            });
        }
    }
}
