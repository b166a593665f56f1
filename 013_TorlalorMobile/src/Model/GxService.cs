/*
 * Runs a diagnostic test as a vehicle-application procedure and relays the module's data-input
 * messages to a GUI plugin while the test runs. RunTestAsync marks the test as running, attaches a
 * message handler to the test's module, issues the procedure command and detaches the handler
 * afterwards. Each incoming message is split into fields whose first field is a numeric command.
 * LoadPlugin creates the plugin and starts the test, UnloadPlugin ends it, and other commands go
 * to the plugin. Most plugin calls run on the UI thread through the dispatcher, and the plugin is
 * disposed only when the service is.
 */
using GalaSoft.MvvmLight.Views;
using Dorvodor.Xvds;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Torlalor.Mobile.Model
{
	class GxService : IGxService
	{
		private readonly IDialogService dialog;
		private readonly IDispatchOnUIThread dispatcher;
		private readonly ILogService log;
		private readonly IXvdsClient xvdsClient;
		private IGxModule gxModule;

		public GxService(IDialogService dialog, IDispatchOnUIThread dispatcher, ILogService log, IXvdsClient xvdsClient)
		{
			this.dialog = dialog;
			this.dispatcher = dispatcher;
			this.log = log;
			this.xvdsClient = xvdsClient;
		}

		public event EventHandler TestEnded;
		public event EventHandler TestEnding;
		public event EventHandler TestStarted;
		public event EventHandler TestStarting;

		public DiagnosticTest Test
		{
			get;
			private set;
		}

		public bool TestRunning
		{
			get;
			private set;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public Task RunTestAsync(DiagnosticTest test)
		{
			// Test and TestRunning are set before the worker starts, so a second call made after
			// this one returns already sees a running test and throws.
			if (TestRunning)
			{
				throw new InvalidOperationException("A test is already running");
			}

			Test = test ?? throw new ArgumentNullException("test");
			TestRunning = true;

			return Task.Run(() =>
			{
				AddTestEventHandlers();
				try
				{
				var builder = new StringBuilder();
				// The procedure command takes the datapoint's Id, as text, as its argument.
				builder.Append(test.XvdsDatapoint.Id.ToString());
				XvdsResult result = test.XvdsDatapoint.Module.RunVehicleAppCommand(VehicleAppCommand.RunProcedureByVdsid, builder);
				if (result == XvdsResult.ApplicationNotSupported)
				{
					// Throwing here still runs the cleanup below, clearing TestRunning and
					// detaching the handler.
					throw new NotSupportedException($"Module ID {test.XvdsDatapoint.Module.ModuleId} doesn't support the RunProcedureByVdsid command");
				}

				}
				finally
				{
				// After this cleanup, messages from the module are ignored and a new test may be
				// started.
				RemoveTestEventHandlers();
				TestRunning = false;
				Test = null;
				}
			});
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DestroyPlugin();
			}
		}

		private void DestroyPlugin()
		{
			if (gxModule != null)
			{
				gxModule.Dispose();
				gxModule = null;
			}
		}

		private void EndTest()
		{
			// Nothing happens when no test is running. The plugin's module gets a "0" response
			// between TestEnding and TestEnded.
			if (TestRunning)
			{
				TestEnding?.Invoke(this, EventArgs.Empty);

				if (gxModule != null)
				{
					gxModule.Module.SendMessageResponse(0, "0");
				}
				TestEnded?.Invoke(this, EventArgs.Empty);
			}
		}

		private void StartTest(string message, int pluginTestId, int pluginModuleId, int sourceModuleId)
		{
			TestStarting?.Invoke(this, EventArgs.Empty);

			// Only the Torlalor module ID creates a plugin. Any other ID leaves gxModule as it
			// was, so TestStarted is raised only if a plugin already exists.
			switch (pluginModuleId)
			{
				case (int) GxModuleId.Torlalor:
					// SingleOrDefault throws if more than one client module has that ID.
					var module = xvdsClient.Modules.SingleOrDefault(o => o.ModuleId == pluginModuleId);
					gxModule = new GxTorlalor(module, Test);
					break;
			}

			if (gxModule != null)
			{
				// From LoadPlugin the message is always empty, so the test's module just gets a
				// "0" acknowledgement. If the plugin rejects a non-empty message, its text is
				// shown in a dialog and the quit command is sent instead.
				if (!string.IsNullOrEmpty(message))
				{
					try
					{
						gxModule.ParseMessage(message);
					}
					catch (InvalidOperationException ex)
					{
						dialog.ShowMessage(ex.Message, null);
						QuitTest();
						return;
					}
				}
				else
				{
					Test.XvdsModule.SendMessageResponse(0, "0");
				}

				TestStarted?.Invoke(this, EventArgs.Empty);
			}
		}

		private void QuitTest()
		{
			// The "d" format sends the command's numeric value as the response text.
			Test.XvdsModule.SendMessageResponse(0, $"{GxTestCommand.QuitTestButtonClicked:d}");
		}

		private bool ParseMessage(IXvdsModule module, string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new InvalidOperationException("Invalid data input message");
            }

            // The first field must be an integer, or int.Parse throws FormatException before any
            // command runs.
            string[] fields = XvdsClient.SplitXvdsMessage(message);
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                throw new InvalidOperationException("Invalid data input message");
            }

            var command = (GxTestCommand) int.Parse(fields[0]);
            // The method returns false, leaving the message unhandled, when a plugin-bound command
            // arrives and no plugin is loaded; it returns true otherwise.
            switch (command)
            {
                case GxTestCommand.EndTest:
                    log.WriteLine("GuiExtensionService received EndTest command");
                    if (gxModule != null)
                    {
                        dispatcher.Invoke(() => gxModule.ParseMessage(message));
                    }
                    else
                    {
                        return false;
                    }
                    break;

                case GxTestCommand.StartTest:
                    log.WriteLine("GuiExtensionService received StartTest command");
                    if (gxModule != null)
                    {
                        dispatcher.Invoke(() => gxModule.ParseMessage(message)); // This will start the diag test on the dispatcher thread
                    }
                    else
                    {
                        return false;
                    }
                    break;

                case GxTestCommand.LoadPlugin: // This happens to load our plugin
                    log.WriteLine("GuiExtensionService received LoadPlugin command");
                    dispatcher.Invoke(() =>
                    {
                        int modID = module.ModuleId;
                        // A second field, when present, replaces the sending module's ID as the
                        // plugin module to load.
                        if (fields.Length >= 2 && !string.IsNullOrEmpty(fields[1]))
                        {
                            modID = int.Parse(fields[1]);
                        }

                        StartTest(string.Empty, 0, modID, module.ModuleId);
                    });
                    break;

                case GxTestCommand.UnloadPlugin:
                    log.WriteLine("GuiExtensionService received UnloadPlugin command");
                    dispatcher.Invoke(() =>
                    {
                        int modID = module.ModuleId;
                        if (fields.Length >= 2 && !string.IsNullOrEmpty(fields[1]))
                        {
                            modID = int.Parse(fields[1]);
                        }

                        EndTest();
                    });
                    break;

                default:
                    if (gxModule != null)
                    {
                        // The plugin will parse all other generic message commands
                        gxModule.ParseMessage(message);
                    }
                    else // The plugin isn't loaded, so the command can't be parsed
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

		private void OnModuleDataInputMessageReceived(object sender, DataInputMessageReceivedEventArgs e)
		{
			log.WriteLine($"GxService.OnModuleDataInputMessageReceived: {e.Message}");

			if (!TestRunning)
			{
				return;
			}

			// Messages that another handler already marked as handled are skipped; for this
			// message, the parse result decides whether it counts as handled.
			if (e.Handled)
			{
				return;
			}

			var module = (IXvdsModule) sender;
			e.Handled = ParseMessage(module, e.Message);
		}

		/// <summary>
		/// Adding and removing the handler both go through Test.XvdsModule, so Test must still be
		/// set when RemoveTestEventHandlers runs; RunTestAsync clears it only afterwards.
		/// </summary>
		private void AddTestEventHandlers()
		{
			Test.XvdsModule.DataInputMessageReceived += OnModuleDataInputMessageReceived;
		}

		private void RemoveTestEventHandlers()
		{
			Test.XvdsModule.DataInputMessageReceived -= OnModuleDataInputMessageReceived;
		}
	}
}
