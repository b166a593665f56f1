/*
 * Shows a single datapoint live, with its description and units, module name and VIN. Datapoint
 * must be set before the view appears, because ModuleDescription and the appear and disappear
 * handlers dereference it without the null check that DatapointDescription has.
 */
namespace Torlalor.Mobile.ViewModel
{
	using GalaSoft.MvvmLight.Views;
	using Torlalor.Mobile.Model;
	using Dorvodor.Xvds;

	public class ModuleDataMonitorDetailViewModel : TorlalorViewModel
	{
		public event System.EventHandler<DatapointModel> ValueChanged;

		private readonly IModuleService moduleService;
		private readonly ILogService log;

		public ModuleDataMonitorDetailViewModel(IModuleService moduleService, ILogService log)
		{
			Title = Strings.DataMonitoring;
			this.moduleService = moduleService;
			this.log = log;
		}

		public DatapointModel Datapoint { get; set; }

		public string DatapointDescription
		{
			get
			{
				if (this.Datapoint?.XvdsDatapoint == null)
				{
					return null;
				}

				// Without units only the description is shown; with them, a LongDescription
				// "Speed" and Units "km/h" give "Speed (km/h)".
				if (string.IsNullOrEmpty(this.Datapoint.XvdsDatapoint.Units))
				{
					return Datapoint.LongDescription;
				}

				return string.Format("{0} ({1})", Datapoint.LongDescription, Datapoint.XvdsDatapoint.Units);
			}
		}

		public string ModuleDescription
		{
			get
			{
				return Datapoint.XvdsDatapoint.Module.Name;
			}
		}

		public string Vin
		{
			get
			{
				return moduleService.Vin;
			}
		}

		protected override void OnViewWillAppear()
		{
			base.OnViewWillAppear();
			// The handler is attached before subscribing, and on disappear the datapoint is
			// unsubscribed before the handler is detached.
			Datapoint.XvdsDatapoint.Module.DatapointReceived += this.XvdsModule_DatapointReceived;
			Datapoint.XvdsDatapoint.Subscribe();
		}

		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();
			Datapoint.XvdsDatapoint.Unsubscribe();
			Datapoint.XvdsDatapoint.Module.DatapointReceived -= this.XvdsModule_DatapointReceived;
		}

		private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			// The event is module-wide, so updates for other datapoints arrive here too. Only a
			// reference-equal datapoint is applied, through Dispatcher.
			if (this.Datapoint.XvdsDatapoint == e.Datapoint)
			{
				Dispatcher.Invoke(new System.Action(() =>
					{
						Datapoint.Value = e.Datapoint.Value;
						this.ValueChanged?.Invoke(this, this.Datapoint);
					}));
			}
		}
	}
}
