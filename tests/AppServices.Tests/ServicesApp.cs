using System;
using System.IO;
using AndroidHost;
using AppServices.Model;
using AppServices.Repository;
using AppServicesServer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AppServices.Tests
{
    // The app started through the Android host on a fresh device (its SQLite file and storage in a new folder),
    // with the messaging server stand-in on 127.0.0.1 and one company (NX1) the agent (SN1) works for.
    public sealed class ServicesApp : IDisposable
    {
        public readonly string Storage = Path.Combine(Path.GetTempPath(), "appservices-tests", Guid.NewGuid().ToString("N"));
        public readonly MessagingServer Server = new MessagingServer();
        public readonly DbRepository Db;
        public AppDriver Driver;

        public ServicesApp()
        {
            // the app keeps its SQLite file in the Personal folder (here the user's Documents folder)
            Directory.CreateDirectory(Path.Combine(Storage, "home", "Documents"));
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Storage, "home"));
            Server.Start();
            ApiRepository.BaseAddress = Server.BaseAddress;
            Db = new DbRepository();
            Db.InsertCompany(new AppSnCompanies { NxCode = "NX1", CompanyName = "Pars Service", UserName = "agent", ReserveKey = "R1", JobDistCodeSpareRequest = "7", PickPicOptional = true });
            Db.InsertIdsCompany(new AppSnIdsCompanies { SnCode = "SN1", NxCode = "NX1" });
            Db.InsertAppWare(new AppWare { NxCode = "NX1", SpName = "Bolt M8" });
        }

        public AppDriver Start()
        {
            Driver = AppDriver.Start(typeof(AppServices.Activities.MainMenuActivity).Assembly, Storage);
            return Driver;
        }

        public void Dispose()
        {
            Server.Dispose();
            try { Directory.Delete(Storage, true); } catch (Exception) { }
        }
    }
}
