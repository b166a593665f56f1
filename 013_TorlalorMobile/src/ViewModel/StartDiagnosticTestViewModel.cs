using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torlalor.Mobile.ViewModel
{
    /// <summary>
    /// Provides data for the StartDiagnosticTestPage View.
    /// </summary>
    public class StartDiagnosticTestViewModel : TorlalorViewModel
    {
        private readonly IGxService gxService;
        private readonly ILogService log;
        private readonly IModuleService moduleService;
        private RelayCommand startTestCommand;
        private bool preconditionsSatisfied;

        /// <summary>
        /// Notifies clients that a value has changed.
        /// </summary>
        public event EventHandler<ConditionalValue> ValueChanged;

        /// <summary>
        /// Initializes a new instance of the StartDiagnosticTestViewModel.
        /// </summary>
        /// <param name="gxService">Gx service to use to run the test.</param>
        /// <param name="log">Log for recording notable events.</param>
        /// <param name="moduleService">Provides information about module state.</param>
        public StartDiagnosticTestViewModel(IGxService gxService, ILogService log, IModuleService moduleService) : base()
        {
            this.gxService = gxService;
            this.log = log;
            this.moduleService = moduleService;
            // Starts true so the start command is enabled until the first check runs.
            preconditionsSatisfied = true;
            Title = Strings.DiagnosticTests;
        }

        /// <summary>
        /// Gets the test;
        /// </summary>
        public DiagnosticTest Test { get; set; }

        /// <summary>
        /// Gets the vehicle's VIN.
        /// </summary>
        public string Vin
        {
            get { return moduleService.Vin; }
        }

        /// <summary>
        /// Gets the preconditions for the test.
        /// </summary>
        public List<ConditionalValue> Preconditions
        {
            get { return Test.Preconditions; }
        }

        /// <summary>
        /// Gets or sets whether test preconditions are satisfied.
        /// </summary>
        public bool PreconditionsSatisfied
        {
            get { return preconditionsSatisfied; }
            set
            {
                // CanExecuteChanged is raised only when the value actually changes.
                if (Set(ref preconditionsSatisfied, value))
                {
                    StartTestCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets the command that starts the test.
        /// </summary>
        public RelayCommand StartTestCommand
        {
            get
            { 
                return startTestCommand ?? (startTestCommand = new RelayCommand(
                    OnStartTest,
                    OnCanExecuteStartTest));
            }
        }

        /// <summary>
        /// Subscribes to every precondition datapoint and then works out the initial enabled state
        /// of the start command.
        /// </summary>
        protected override void OnViewWillAppear()
        {
            base.OnViewWillAppear();

            Test.XvdsModule.DatapointReceived += XvdsModule_DatapointReceived;
            foreach (var condition in Test.Preconditions)
            {
                condition.Datapoint.Subscribe();
            }

            // This also sets to true if there are no conditions to satisfy
            CheckPreconditionsSatisfied();
        }

        protected override void OnViewWillDisappear()
        {
            base.OnViewWillDisappear();
            Test.XvdsModule.DatapointReceived -= XvdsModule_DatapointReceived;
            foreach (var condition in Test.Preconditions)
            {
                condition.Datapoint.Unsubscribe();
            }
        }

        /// <summary>
        /// async void: any exception from the test run is caught and logged here, with the inner
        /// exceptions of an AggregateException logged one by one.
        /// </summary>
        private async void OnStartTest()
        {
            try
            {
                await gxService.RunTestAsync(Test);
            }
            catch (AggregateException aex)
            {
                foreach (var ex in aex.InnerExceptions)
                    log.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex.ToString());
            }
        }

        private bool OnCanExecuteStartTest()
        {
            return preconditionsSatisfied;
        }

        private void CheckPreconditionsSatisfied()
        {
            // All() returns true for an empty list, so a test with no preconditions can start
            // right away.
            PreconditionsSatisfied = Test.Preconditions.All(o => o.Satisfied);
        }

        /// <summary>
        /// Updates the matching precondition on the UI thread, then recomputes readiness and
        /// notifies the view.
        /// </summary>
        private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            log.WriteLine($"StartDiagnosticTestViewModel.DatapointReceived: {e.Datapoint.LongDescription} {e.Datapoint.Value}");

            // Find the updated datapoint, if it's one of ours
            var precondition = Test.Preconditions.SingleOrDefault(o => o.Datapoint == e.Datapoint);
            if (precondition != null)
            {
                Dispatcher.Invoke(() =>
                {
                    precondition.CurrentValue = e.Datapoint.Value;
                    CheckPreconditionsSatisfied();
                    ValueChanged?.Invoke(this, precondition);
                    // Raised even when readiness is unchanged, so the command state is refreshed
                    // on every received value.
                    StartTestCommand.RaiseCanExecuteChanged();
                });
            }
        }
    }
}
