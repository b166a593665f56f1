using Torlalor.Mobile.Model;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torlalor.Mobile.ViewModel
{
    /// <summary>
    /// Provides data for the TestPreconditionsPage View.
    /// </summary>
    public class PreconditionsViewModel : TorlalorViewModel
    {
        private readonly ILogService log;
        private readonly IModuleService moduleService;
        /// <summary>
        /// Makes sure GoBack is called only once per appearance, even when several values arrive
        /// after every precondition holds.
        /// </summary>
        private bool navigatingBack;
        private bool preconditionsSatisfied;

        /// <summary>
        /// Notifies clients that a value has changed.
        /// </summary>
        public event EventHandler<ConditionalValue> ValueChanged;

        /// <summary>
        /// Initializes a new instance of the PreconditionsViewModel.
        /// </summary>
        /// <param name="log">Log for recording notable events.</param>
        /// <param name="moduleService">Provides information about module state.</param>
        public PreconditionsViewModel(ILogService log, IModuleService moduleService) : base()
        {
            this.log = log;
            this.moduleService = moduleService;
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
        /// Gets the test instructions.
        /// </summary>
        public string Instructions
        {
            get { return Strings.PreconditionInstructions; }
        }

        protected override void OnViewWillAppear()
        {
            base.OnViewWillAppear();
            // Reset on each appearance so a later visit can navigate back again.
            navigatingBack = false;

            // The handler is attached before subscribing so that no early value is missed.
            Test.XvdsModule.DatapointReceived += XvdsModule_DatapointReceived;
            foreach (var condition in Test.Preconditions)
            {
                condition.Datapoint.Subscribe();
            }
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
        /// Records the new value and returns to the previous page once every precondition is
        /// satisfied; until then it reports each change.
        /// </summary>
        private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Find the updated datapoint, if it's one of ours
            var precondition = Test.Preconditions.SingleOrDefault(o => o.Datapoint == e.Datapoint);
            if (precondition != null)
            {
                Dispatcher.Invoke(() =>
                {
                    precondition.CurrentValue = e.Datapoint.Value;

                    // All() is true for an empty list, but this is only evaluated after a matching
                    // precondition has been received.
                    preconditionsSatisfied = Test.Preconditions.All(o => o.Satisfied);
                    if (preconditionsSatisfied)
                    {
                        if (!navigatingBack)
                        {
                            navigatingBack = true;
                            NavigationService.GoBack();
                        }
                    }
                    else
                    {
                        // Not raised on the update that satisfies every precondition, because the
                        // page is about to leave.
                        ValueChanged?.Invoke(this, precondition);
                    }
                });
            }
        }
    }
}
