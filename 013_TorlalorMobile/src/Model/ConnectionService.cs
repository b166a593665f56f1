/*
 * Connects to a vehicle through the Xvds client. ConnectAsync creates one module per auto-ID item
 * and registers them family by family on a worker thread. It then checks the outcome, initializes
 * the registered modules in parallel and subscribes to fault code groups. ConnectionType moves
 * from Disconnected to Connecting and then to Connected or back to Disconnected, and from
 * Connected to Disconnecting to Disconnected; each change raises ConnectionTypeChanged and sets
 * SessionId. Progress and results are reported through ConnectVehicleStateChanged, and several
 * events fire on thread-pool threads rather than on the caller's thread.
 */
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torlalor.Mobile.Model
{
	class ConnectionService : IConnectionService
	{
		private readonly IXvdsClient xvdsClient;
		private readonly IUserPreferences userPreferences;
		private readonly ILogService log;
		private ConnectionType connectionType;

		public ConnectionService(IXvdsClient xvdsClient, IUserPreferences userPreferences, ILogService log)
		{
			this.xvdsClient = xvdsClient;
			this.userPreferences = userPreferences;
			this.log = log;

			connectionType = ConnectionType.Disconnected;
			SessionId = Guid.Empty;
		}

		public event EventHandler AllModulesInitialized;
		public event ConnectVehicleEventHandler ConnectVehicleStateChanged;
		public event EventHandler ConnectionTypeChanged;
		public event EventHandler<IXvdsModule> ModuleInitialized;
		public event ProceedWithFailedModulesEventHandler ProceedWithFailedModules;

		public ConnectionType ConnectionType
		{
			get
			{
				return connectionType;
			}
			// ConnectionTypeChanged is raised only on an actual change. Connected gets a fresh
			// session GUID and Disconnected resets it to Guid.Empty; the transitional states keep
			// the previous SessionId.
			private set
			{
				if (connectionType != value)
				{
					connectionType = value;
					switch (connectionType)
					{
						case ConnectionType.Connected:
							SessionId = Guid.NewGuid();
							break;

						case ConnectionType.Disconnected:
							SessionId = Guid.Empty;
							break;
					}

					ConnectionTypeChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

        public Guid SessionId
        {
            get;
            private set;
        }

		public async Task ConnectAsync(IList<AutoIdItem> autoIdItems)
		{
			// A call made while connecting, connected or disconnecting returns at once without
			// error.
			if (ConnectionType != ConnectionType.Disconnected)
			{
				return;
			}

			ConnectionType = ConnectionType.Connecting;
			bool success = false;

			// The finally block sets the final state even if a step throws; the exception still
			// propagates, and the state is back at Disconnected.
			try
			{
				List<IXvdsModule> modules = CreateModules(autoIdItems);
				await RegisterModulesAsync(modules);
				success = await VerifyAndCompleteConnectAsync(modules);
			}
			finally
			{
				ConnectComplete(success);
			}
		}

		public async Task DisconnectAsync()
		{
			// Only a connected service disconnects; in any other state the call returns without
			// effect.
			if (ConnectionType != ConnectionType.Connected)
			{
				return;
			}

			ConnectionType = ConnectionType.Disconnecting;
			await Task.Run(() => DisconnectThread(null));
		}

		private Task InitializeModuleAsync(IXvdsModule module)
		{
			return Task.Run(() =>
			{
				log.WriteLine($"Initializing module {module.ModuleId}");
				module.StartVehicleApplicationQueryThread();
				log.WriteLine($"Initialized module {module.ModuleId}");
				ModuleInitialized?.Invoke(this, module);
			});
		}

		private List<IXvdsModule> CreateModules(IList<AutoIdItem> autoIdItems)
		{
			var result = new List<IXvdsModule>();
			foreach (AutoIdItem item in autoIdItems)
			{
				IXvdsModule module = xvdsClient.CreateModule(item);
				// Every created module gets the same RP1210 name before registration.
				module.Rp1210Name = "cmlnr32";
				result.Add(module);
			}

			return result;
		}

		private Task RegisterModulesAsync(List<IXvdsModule> modules)
		{
			return Task.Run(() =>
			{
				// This reports once with all modules before any registration; RegisterByFamily
				// reports again after each family.
				ConnectVehicleStateChanged?.Invoke(this, new ConnectVehicleEventArgs(ConnectVehicleState.RegisteringModules, modules));

				var familyIndexes = modules.Select(m => (int)m.AutoIdItem.FamilyIndex).Distinct(); // keep the module families in their original order
				RegisterByFamily(modules, familyIndexes);
			});
		}

		private async Task<bool> VerifyAndCompleteConnectAsync(List<IXvdsModule> modules)
		{
			// This is the client's own module list, and it is the list that gets initialized or
			// unregistered here. The failure event carries the modules created for this attempt
			// instead.
			IList<IXvdsModule> registeredModules = xvdsClient.Modules;
			if (await ProceedWithCurrentModulesAsync(modules))
			{
				await InitializeModulesAsync(registeredModules);
				ConnectVehicleStateChanged?.Invoke(this, new ConnectVehicleEventArgs(ConnectVehicleState.Success));
				return true;
			}
			else
			{
				foreach (IXvdsModule module in registeredModules)
				{
					module.Unregister();
				}

				ConnectVehicleStateChanged?.Invoke(this, new ConnectVehicleEventArgs(ConnectVehicleState.Failure, modules));
			}

			return false;
		}

		private async Task InitializeModulesAsync(IEnumerable<IXvdsModule> modules)
		{
			// Modules start in parallel, and AllModulesInitialized fires only after every
			// initialization task finishes.
			await Task.WhenAll(modules.Select(m => InitializeModuleAsync(m)));
			OnAllModulesInitialized();
		}

		private void OnAllModulesInitialized()
		{
			log.WriteLine("All modules initialized");
			xvdsClient.SubscribeFaultCodeGroups();
			AllModulesInitialized?.Invoke(this, EventArgs.Empty);
		}

		private async Task<bool> ProceedWithCurrentModulesAsync(IList<IXvdsModule> modules)
		{
			// An empty module list counts as failure, so connecting with no auto-ID items ends in
			// Disconnected.
			if (modules.Count == 0)
			{
				return false;
			}

			// Only visible modules that failed to register count. If there are none, the connect
			// goes ahead without asking; otherwise the ProceedWithFailedModules subscriber
			// decides.
			List<IXvdsModule> notRegistered = modules.Where(m => !m.Registered && m.AutoIdItem.IsVisible).ToList();
			return notRegistered.Count <= 0 || await ProceedWithFailedModules?.Invoke(this, modules);
		}

		private void LoadDefaultApplications(List<IXvdsModule> modules)
		{
			// Each failed critical module that has a fallback is swapped for a new module built
			// from its fallback application. The list entry is replaced only if the new module
			// registers; otherwise the original stays.
			for (int i = 0; i < modules.Count; i++)
			{
				IXvdsModule module = modules[i];
				if (!module.Registered && module.AutoIdItem.IsCritical && module.AutoIdItem.FallbackModuleId > 0) // try to load the default application if an IsCritical module isn't registered and it has a fallback module ID
				{
					var item = new AutoIdItem
					{
						ApplicationName = module.AutoIdItem.FallbackApplicationName,
						Channel = module.AutoIdItem.Channel,
						EcuId = (short) module.EcuId,
						EcuLongName = module.Name,
						EcuShortName = module.ShortName,
						FamilyIndex = module.AutoIdItem.FamilyIndex,
						IsCritical = module.AutoIdItem.IsCritical,
						IsVisible = module.AutoIdItem.IsVisible,
						ModuleId = module.AutoIdItem.FallbackModuleId,
						Protocol = module.Protocol,
						UsageCountModuleId = module.AutoIdItem.FallbackModuleId
					};

					IXvdsModule defaultAppModule = xvdsClient.CreateModule(item);
					if (defaultAppModule.Register(userPreferences.Rp1210DeviceId, userPreferences.Rp1210DiscoveryString))
					{
						defaultAppModule.UpdateModuleInformation();
						defaultAppModule.UnitType = userPreferences.UseMetricUnits ? UnitType.Metric : UnitType.English;
						modules[i] = defaultAppModule;
					}
				}
			}
		}

		private void RegisterByFamily(List<IXvdsModule> modules, IEnumerable<int> familyIndexes)
		{
			foreach (int familyIndex in familyIndexes)
			{
				List<IXvdsModule> family = modules.Where(m => m.AutoIdItem.FamilyIndex == familyIndex).ToList();
				foreach (IXvdsModule module in family)
				{
					log.WriteLine($"Registering module {module.ModuleId}");
					if (module.Register(userPreferences.Rp1210DeviceId, userPreferences.Rp1210DiscoveryString))
					{
						log.WriteLine($"Registered module {module.ModuleId}");
						module.UpdateModuleInformation();
						module.UnitType = userPreferences.UseMetricUnits ? UnitType.Metric : UnitType.English;
					}
				}

				ConnectVehicleStateChanged?.Invoke(this, new ConnectVehicleEventArgs(ConnectVehicleState.RegisteringModules, modules));

				// Example: in a family of three where the one critical module fails, the two
				// registered modules are unregistered too, so the whole family is dropped.
				int numCriticalNotRegistered = family.Where(m => m.AutoIdItem.IsCritical && !m.Registered).ToList().Count;
				if (numCriticalNotRegistered > 0) // if any modules in this family are IsCritical and didn't register, unregister the rest of the modules in this family since vehicle support will be limited
				{
					foreach (IXvdsModule module in family)
					{
						if (module.Registered)
						{
							module.Unregister();
						}
					}
				}
			}
		}

		private void ConnectComplete(bool result)
		{
			if (result)
			{
				ConnectionType = ConnectionType.Connected;
			}
			else
			{
				ConnectionType = ConnectionType.Disconnected;
			}
		}

		private void DisconnectThread(object state)
		{
			xvdsClient.UnsubscribeFaultCodeGroups();

			// The lock on the client's module list is held while unregistering, so any code that
			// locks the same list waits until the loop ends.
			lock (xvdsClient.Modules)
			{
				foreach (IXvdsModule module in xvdsClient.Modules)
				{
					module.Unregister();
				}
			}

			// This raises ConnectionTypeChanged on the worker thread started by DisconnectAsync.
			ConnectionType = ConnectionType.Disconnected;
		}
	}
}
