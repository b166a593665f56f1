/*
 * Acts as the GUI plugin for one module and test. A StartTest message builds the matching test
 * view model and navigates to its page, and every message, StartTest included, is then passed to
 * that view model. After the view model handles EndTest, the module gets an EndTestResponse.
 */
using Torlalor.Mobile.ViewModel;
using CommonServiceLocator;
using Dorvodor.Xvds;
using System;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Model
{
    /// <summary>
    /// Plugin for the Torlalor module: builds the test view model on LoadTest and forwards later
    /// messages to it.
    /// </summary>
    class GxTorlalor : IGxModule
    {
        private IGxViewModel viewModel;

        public GxTorlalor(IXvdsModule module, DiagnosticTest test)
        {
            Module = module;
            Test = test;
        }

        public IXvdsModule Module
        {
            get;
        }

        public DiagnosticTest Test
        {
            get;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// This will create the view model used for the plugin UI
        /// </summary>
        private void CreateTest(IXvdsModule module, int testId)
        {
            if(module == null)
            {
                throw new ArgumentNullException("module");
            }

            // Ids that are not GxTestId values are rejected; of the defined ids, only
            // VariableArgument and CylinderCutout set a view model here.
            if(!Enum.IsDefined(typeof(GxTestId), testId))
            {
                throw new ArgumentOutOfRangeException("testId");
            }

			var navigationService = ServiceLocator.Current.GetInstance<INavigationService>();

            switch((GxTestId) testId)
            {
                case GxTestId.VariableArgument:
                    viewModel = ServiceLocator.Current.GetInstance<DiagTestVariableArgumentViewModel>();
					// The page receives the diagnostic test as its navigation parameter.
					navigationService.NavigateTo("DiagTestVariableArgumentPageKey", Test);
					break;

                case GxTestId.CylinderCutout:
                    viewModel = ServiceLocator.Current.GetInstance<DiagTestCylinderCutoutViewModel>();
					navigationService.NavigateTo("DiagTestCylinderCutoutPageKey", Test);
					break;
            }
        }

        public void ParseMessage(string message)
        {
            // Empty input, or an empty first field, is ignored silently.
            if(string.IsNullOrEmpty(message))
            {
                return;
            }

            string[] fields = XvdsClient.SplitXvdsMessage(message);
            if(fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            var command = int.Parse(fields[0]);
            if(command == (int) GxTestCommand.StartTest)
            {
                // StartTest needs a second field holding the test id; without one, fields[1]
                // throws IndexOutOfRangeException.
                int testId = int.Parse(fields[1]);
                CreateTest(Module, testId);
            }

            // Messages other than StartTest that arrive before any test was created throw here.
            // When the call comes from GxService.StartTest, the exception is caught and shown in a
            // dialog, and a quit command follows.
            if(viewModel == null)
            {
                throw new InvalidOperationException("Test not created");
            }
            viewModel.ParseMessage(message);

            if(command == (int) GxTestCommand.EndTest)
            {
                Module.SendMessageResponse(0, $"{GxTestCommand.EndTestResponse:d}");
            }
        }
    }
}
