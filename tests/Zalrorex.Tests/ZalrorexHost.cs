using System;
using System.IO;
using System.Linq;
using Android.Nfc;
using AndroidHost;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Zalrorex.Tests
{
    /// <summary>Starts Zalrorex on the Android host stand-in with its own storage folder.</summary>
    public static class ZalrorexHost
    {
        public static AppDriver Start(bool nfc)
        {
            var storage = Path.Combine(Path.GetTempPath(), "zalrorex-tests", Guid.NewGuid().ToString("N"));
            NfcAdapter.Installed = nfc ? new NfcAdapter(true) : null;
            return AppDriver.Start("006_Zalrorex", storage);
        }

        public static string DataFolder => Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Zalrorex", "Data");

        /// <summary>Main menu → Read data → the logger's tag is touched; waits for the graph screen.</summary>
        public static void ReadLogger(AppDriver d, LoggerTag logger)
        {
            d.Tap("btnReadData");
            Xunit.Assert.IsType<ReadNFCActivity>(d.Current);
            Xunit.Assert.True(NfcAdapter.Installed.Touch(logger.Tag));
            d.WaitFor(() => d.Current is GraphActivity || d.Dialog is Android.App.AlertDialog, 20000);
            d.Pump();
        }
    }
}
