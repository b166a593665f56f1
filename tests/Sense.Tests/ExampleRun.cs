/*
 * Starts the Sense example app through AppDriver on a fresh storage folder and gives tests their
 * ways in: the app and its active form, a walk over the view tree, and presses on message box
 * buttons and keyboard keys, each followed by a driver pump. Parallel runs are off for the
 * assembly because the database connection is static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidHost;
using Sense.Example;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Sense.Tests
{
    // The example app started through the Android host on a fresh device storage.
    public sealed class ExampleRun : IDisposable
    {
        public readonly string Storage = Path.Combine(Path.GetTempPath(), "sense-tests", Guid.NewGuid().ToString("N"));
        public readonly AppDriver Driver;

        public ExampleRun()
        {
            Directory.CreateDirectory(Storage);
            Driver = AppDriver.Start(typeof(ExampleApp).Assembly, Storage);
        }

        public ExampleApp App => (ExampleApp)Driver.Current;
        public FormCustomer Form => (FormCustomer)App.activeForm;

        public static IEnumerable<View> All(View v)
        {
            if (v == null) yield break;
            yield return v;
            // Depth first, parent before its children; each child list is copied with ToList when
            // reached, so a click that changes the tree does not break a walk in progress.
            if (v is ViewGroup g) foreach (View c in g.Children.ToList()) foreach (View x in All(c)) yield return x;
        }

        // A button of the shown message box, by its caption.
        public void Press(string caption)
        {
            Button b = All(Driver.Dialog.ContentRoot).OfType<Button>().First(x => x.Text == caption);
            b.PerformClick();
            Driver.Pump();
        }

        // A key of the form's on-screen keyboard, by its caption.
        public void Key(string caption)
        {
            ClassKeyButton key = All(Form).OfType<ClassKeyButton>().First(x => x.Text == caption);
            key.PerformClick();
            Driver.Pump();
        }

        public void Dispose()
        {
            // The static connection is closed first so that the folder holding the database file
            // can be deleted.
            try { GlobalsDb.conn?.Close(); } catch (Exception) { }
            try { Directory.Delete(Storage, true); } catch (Exception) { }
        }
    }
}
