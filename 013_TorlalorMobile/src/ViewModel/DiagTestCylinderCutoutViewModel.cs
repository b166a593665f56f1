namespace Torlalor.Mobile.ViewModel
{
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;
	using GalaSoft.MvvmLight.Views;
	using GalaSoft.MvvmLight.Command;
	using Dorvodor.Xvds;
	using Model;

	public partial class DiagTestCylinderCutoutViewModel
		: DiagnosticTestViewModel, IGxViewModel
	{
		/// <summary>
		/// Raised on the UI thread once the module answers a toggle or enable-all request; the
		/// index is zero-based, or EnableAllCylinders.
		/// </summary>
		public event EventHandler<CylinderState> ToggleCylinderResponseReceived;
		public event EventHandler<DatapointModel> ValueChanged;

		/// <summary>
		/// Sentinel stored in cylinderRequestingToggle so the 206/217 replies know the pending
		/// request covered every cylinder, not one index.
		/// </summary>
		public const int EnableAllCylinders = -1;
		private readonly IDispatchOnUIThread dispatcher;
		private readonly IToastDialogService toast;

		#region INJECTOR CUTOUT COMMANDS
		/// <summary>
		/// Sub-command codes that follow the fixed fields of a 201 message as code/value pairs;
		/// only AllowMultiCylinderCutout is acted on.
		/// </summary>
		private enum InjectorCutoutCommand
		{
			// Labels the cylinder dots on the screen.
			SetCylinderLabels = 400,

			// Time constraints for a cylinder cutout (min, max, default)
			SetCutoutTimeConstraints = 401,

			// Label for entire injector cutout.
			SetInjectorHeaderLabel = 402,

			// Static precondition value
			SetStaticPreconditionValue = 403,

			// Allow multi-cylinder cutout command.
			AllowMultiCylinderCutout = 404,

			// Fixed duration to cut injectors off (5104627)
			SetFixedCutoutTime = 405
		}
		#endregion

		public DiagTestCylinderCutoutViewModel(IDispatchOnUIThread dispatcher, IGxService gxService, ILogService log, IModuleService moduleService, IDialogService dialog, IProgressDialogService progressDialog, IToastDialogService toast)
			: base(dialog, gxService, log, moduleService, progressDialog)
		{
			this.Title = Strings.DiagnosticTests;
			this.dispatcher = dispatcher;
			this.toast = toast;

			this.Datapoints = new ObservableCollection<DatapointModel>();
		}

		public int NumberOfCylinders { get; private set; }

		private string description;

		public string Description
		{
			get { return this.description; }
			private set
			{
				Set(ref description, value);
			}
		}

		public ObservableCollection<DatapointModel> Datapoints { get; private set; }

		private bool allowMultiCylinderCutout;

		private RelayCommand<int> toggleCylinderCommand;
		public RelayCommand<int> ToggleCylinderCommand
		{
			get
			{
				return toggleCylinderCommand ?? (toggleCylinderCommand = new RelayCommand<int>(
					(i) => RequestToggleInjector(i)
				));
			}
		}

		/// <summary>
		/// One entry per cylinder, true meaning enabled; null until a 201 message arrives, so
		/// toggling before then throws.
		/// </summary>
		private bool[] cylinderState;

		/// <summary>
		/// Only one request is tracked at a time; a second toggle before the reply overwrites this,
		/// and the reply is applied to the newer index.
		/// </summary>
		private int cylinderRequestingToggle;

		private uint vdsid;

		/// <summary>
		/// Fields are read by fixed position: field 0 is the GxTestCommand code, and for 201 field
		/// 2 is the VDSID and field 4 the cylinder count. Unknown codes are ignored.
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

			int i = 0;
			// Throws FormatException if the first field is not an integer.
			var command = int.Parse(fields[i++]);
			switch ((GxTestCommand)command)
			{
				case GxTestCommand.StartTest: // 201
					dispatcher.Invoke(new Action(() =>
						{
							// VDSID Value
							vdsid = uint.Parse(fields[2]);

							// Cylinder Quantity
							NumberOfCylinders = int.Parse(fields[4]);

							// Init array with cylinder states
							this.cylinderState = new bool[NumberOfCylinders];

							// Pairs start at field 5 and step by two; the bound stops before a
							// trailing code with no value, e.g. 8 fields read pairs (5,6) only.
							for (i = 5; i < fields.Length - 1; i += 2)
							{
								int val;
								if (!int.TryParse(fields[i], out val))
								{
									continue;
								}

								switch ((InjectorCutoutCommand)val)
								{
									case InjectorCutoutCommand.SetCylinderLabels:
										break;
									case InjectorCutoutCommand.SetCutoutTimeConstraints:
										break;
									case InjectorCutoutCommand.SetInjectorHeaderLabel:
										break;
									case InjectorCutoutCommand.SetStaticPreconditionValue:
										break;
									case InjectorCutoutCommand.AllowMultiCylinderCutout:
										{
											// Convert.ToBoolean on a string accepts only
											// "True"/"False" in any case; "1" or "0" throws.
											this.allowMultiCylinderCutout = Convert.ToBoolean(fields[i + 1]);
											break;
										}
									case InjectorCutoutCommand.SetFixedCutoutTime:
										break;
								}
							}
						}));
					break;

				case GxTestCommand.UpdateSuccess: // 206
					dispatcher.Invoke(new Action(() =>
						{
							// 1.) get requested cylinders state
							// 2.) toggle its value
							// 3.) invoke delegate and send this cylinder state to pump control view

							// enable all?
							if (cylinderRequestingToggle == EnableAllCylinders)
							{
								// The enable-all reply marks every cylinder enabled and raises one
								// event per cylinder.
								for (int cylinder = 0; cylinder < cylinderState.Length; ++cylinder)
								{
									cylinderState[cylinder] = true;
									var state = new CylinderState(cylinder, true);
									ToggleCylinderResponseReceived?.Invoke(this, state);
								}
							}
							else
							{
								// toggle only the one cylinder
								bool flag = !cylinderState[cylinderRequestingToggle];
								// The local state flips only after the module accepts, so the view
								// never shows a change the module refused.
								cylinderState[cylinderRequestingToggle] = flag;

								var state = new CylinderState(cylinderRequestingToggle, flag);
								ToggleCylinderResponseReceived?.Invoke(this, state);
							}
						}));
					break;

				case GxTestCommand.UpdateFailure: // 217
					dispatcher.Invoke(new Action(() =>
						{
							CylinderState state = null;

							// enable all case?
							if (cylinderRequestingToggle == EnableAllCylinders)
							{
								// Reported with index EnableAllCylinders and false, so the
								// listener must handle the sentinel index rather than a real
								// cylinder.
								state = new CylinderState(EnableAllCylinders, false);
								this.toast.Show(Strings.FailedToEnableAllCylinders);
							}
							else
							{
								// Rejected toggles resend the unchanged state so the view can
								// revert its optimistic display.
								bool flag = cylinderState[cylinderRequestingToggle];
								state = new CylinderState(cylinderRequestingToggle, flag);
								// Shown one-based, e.g. index 2 appears as cylinder 3.
								this.toast.Show(string.Format(Strings.FailedToToggleCylinder, cylinderRequestingToggle + 1));
							}

							// fire event
							ToggleCylinderResponseReceived?.Invoke(this, state);
						}));
					break;
			}
		}

		protected override void OnViewWillAppear()
		{
			base.OnViewWillAppear();

			// Check for page key since shared among other tests
			if (NavigationService.CurrentPageKey != "DiagTestCylinderCutoutPageKey" &&
				NavigationService.CurrentPageKey != "PreconditionsPageKey")
			{
				// query for datapoint description
				var dp = this.Test.XvdsModule.CreateDatapoint(this.vdsid);
				dp.UpdateDescriptions();
				this.Description = dp.LongDescription;

				// create datapoint list
				this.Datapoints = new ObservableCollection<DatapointModel>();
				foreach (var dpModel in GetDatapoints())
				{
					Datapoints.Add(dpModel);
				}

				// Fire start test command
				this.StartTest();
			}

			// Subscribe to datapoints
			this.Test.XvdsModule.DatapointReceived += this.XvdsModule_DatapointReceived;
			// Resubscribes on every appearance because OnViewWillDisappear always unsubscribes.
			this.SubscribeDatapoints();
		}

		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();

			// Unsubscribe to datapoints
			UnsubscribeDatapoints();
			this.Test.XvdsModule.DatapointReceived -= this.XvdsModule_DatapointReceived;
		}

		private void SubscribeDatapoints()
		{
			var datapoints = this.Datapoints
				.Where(o => o.XvdsDatapoint != null)
				.Select(o => o.XvdsDatapoint)
				.ToList();
			Test.XvdsModule.SubscribeDatapoints(datapoints);
		}

		private void UnsubscribeDatapoints()
		{
			var datapoints = this.Datapoints
				.Where(o => o.XvdsDatapoint != null)
				.Select(o => o.XvdsDatapoint)
				.ToList();
			Test.XvdsModule.UnsubscribeDatapoints(datapoints);
		}

		private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			Log.WriteLine(string.Format("DiagTestCylinderCutoutViewModel.DatapointReceived: {0} {1}",
				e.Datapoint.LongDescription, e.Datapoint.Value));
			// Entries without an XvdsDatapoint are skipped; SingleOrDefault throws if two entries
			// share an Id.
			var dpModel = this.Datapoints.SingleOrDefault(o =>
				o.XvdsDatapoint != null && o.XvdsDatapoint.Id == e.Datapoint.Id);
			if (dpModel != null)
			{
				Dispatcher.Invoke(new Action(() =>
					{
						dpModel.ValueWithUnit = e.Datapoint.ValueWithUnit;
						ValueChanged?.Invoke(this, dpModel);
					}));
			}
		}

		private void StartTest()
		{
			// Set cylinder state that indicates we want to enable all cylinders
			this.cylinderRequestingToggle = EnableAllCylinders;

			// Issue command to XVDS module to perform all existing commands in list file container
			string msg = string.Format("{0:d}", GxTestCommand.StartTestButtonClicked);
			// The test starts with an enable-all request, so the first 206 reply sets every
			// cylinder enabled.
			this.Test.XvdsModule.SendMessageResponse(0, msg);
		}

		private void RequestToggleInjector(int injectorNumber)
		{
			// set cylinder flipping
			this.cylinderRequestingToggle = injectorNumber;

			// normalize value down since we can neither send a bool or do I want to send 0 through 7
			int flag = cylinderState[injectorNumber] ? 1 : 0;

			// Execute test (used on more than one test)
			// Send message here
			var msg = string.Format("{0:d}§{1:d}§{2:d}", GxTestCommand.StartTestButtonClicked, injectorNumber, flag);
			this.Test.XvdsModule.SendMessageResponse(0, msg);
		}
	}
}
