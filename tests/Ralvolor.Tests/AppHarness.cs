using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.ResourceLoader;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using Zenvafen.Ralvolor.Bluetooth;
using Zenvafen.Ralvolor.Core;
using Zenvafen.Ralvolor.Core.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvolor.Tests
{
    /// <summary>
    /// Starts the core the way the Android Setup does (platform services, then App.Initialize,
    /// then the app start) with a view dispatcher that loads view models and keeps them on a stack.
    /// </summary>
    public class AppHarness : IMvxViewDispatcher
    {
        public readonly List<IMvxViewModel> Shown = new List<IMvxViewModel>();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "ralvolor-tests-" + Guid.NewGuid().ToString("N"));
        public readonly RalvolorDeviceSimulator Device = new RalvolorDeviceSimulator();
        public readonly FakeBleAdapter Adapter;
        public readonly FakeHelpers Helpers = new FakeHelpers();

        public AppHarness(bool bluetooth = true)
        {
            Adapter = new FakeBleAdapter(Device) { Status = bluetooth ? Zenvafen.Ralvolor.Bluetooth.Models.BluetoothAdapterStatus.Enabled : Zenvafen.Ralvolor.Bluetooth.Models.BluetoothAdapterStatus.Disabled };
            Directory.CreateDirectory(Folder);
        }

        public AppHarness Start()
        {
            MvxSimpleIoCContainer.Reset();
            Mvx.RegisterSingleton<IMvxFileStore>(new MvxFileStore(Folder));
            Mvx.RegisterSingleton<IMvxResourceLoader>(new MvxResourceLoader(Folder));
            Mvx.RegisterSingleton<IMvxViewDispatcher>(this);
            Mvx.RegisterSingleton<IBleAdapter>(Adapter);
            Mvx.RegisterSingleton<IResourceHelper>(Helpers);
            Mvx.RegisterSingleton<ISendEmailHelper>(Helpers);
            Mvx.RegisterSingleton<INetworkConnectionHelper>(Helpers);
            new App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
            return this;
        }

        public T Top<T>() where T : class => Shown.LastOrDefault() as T;

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            var viewModel = new MvxViewModelLoader().LoadViewModel(request);
            lock (Shown)
                Shown.Add(viewModel);
            return true;
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint close)
                lock (Shown)
                    Shown.Remove(close.ViewModelToClose);
            return true;
        }

        public static void WaitFor(Func<bool> condition, int seconds = 10, string what = "condition")
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > until)
                    throw new TimeoutException("Timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }
    }

    public class FakeHelpers : IResourceHelper, ISendEmailHelper, INetworkConnectionHelper
    {
        public readonly List<string> Mails = new List<string>();
        public bool Network = true;
        public string BatteryIconPath(string icon) => "bt" + icon;
        public string InstrPath(int position) => "instr" + position;
        public bool IsSendMailSuccessfully { get; private set; }
        public void SendEmail(string filePath, string title, string toEmail) { Mails.Add(toEmail + "|" + title + "|" + filePath); IsSendMailSuccessfully = true; }
        public bool CheckNetworkConnection() => Network;
    }
}
