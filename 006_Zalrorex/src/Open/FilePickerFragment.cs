/*
 * A dialog that browses folders. currentDirectory holds the folder being shown. RefreshList
 * rebuilds entries with ".." first when the folder has a parent, then the subfolders sorted and
 * ending in "/", then the sorted file names in File mode, and binds them to the list. A tap reads
 * its text back from entries: ".." or a name ending in "/" changes folder and refreshes, and
 * anything else raises FileSelected with the full path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Zalrorex.Open
{
    /// <summary>
    /// Dialog that browses folders, starting in the app's data folder. Tapping a folder opens it,
    /// ".." goes up, and tapping a file raises FileSelected with its full path. The Cancel button
    /// raises Cancel.
    /// </summary>
    public class FilePickerFragment : DialogFragment
    {
        public event FileSelectedEventHandler FileSelected;
        public event CancelEventHandler Cancel;

        private string currentDirectory;
        private List<string> entries = new List<string>();
        private TextView tvPath;
        private ListView lvFiles;

        /// <summary>
        /// In any mode other than File, only folders are listed, so a tap can only change folder.
        /// </summary>
        public FilePickerMode PickerMode { get; set; } = FilePickerMode.File;

        public FilePickerFragment()
        {
            // The default start is the "Zalrorex/Data" folder under external storage.
            currentDirectory = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "Zalrorex/Data");
        }

        public FilePickerFragment(string startDirectory)
        {
            currentDirectory = startDirectory;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.file_picker, container, false);
            tvPath = view.FindViewById<TextView>(Resource.Id.filePickerPath);
            lvFiles = view.FindViewById<ListView>(Resource.Id.filePickerList);
            lvFiles.ItemClick += LvFiles_ItemClick;
            view.FindViewById<Button>(Resource.Id.filePickerCancel).Click += (sender, e) => Cancel?.Invoke(this);
            Dialog.SetTitle("Open file");
            RefreshList();
            return view;
        }

        private void RefreshList()
        {
            // A missing folder is created here, so it lists as empty instead of making the
            // directory calls below throw.
            if (!Directory.Exists(currentDirectory))
            {
                Directory.CreateDirectory(currentDirectory);
            }
            entries.Clear();
            // At the file system root GetParent returns null, so ".." is not offered.
            if (Directory.GetParent(currentDirectory) != null)
            {
                entries.Add("..");
            }
            // The trailing "/" is how the click handler tells folders from files using only the
            // text. File names cannot contain "/", so the two cannot be confused.
            entries.AddRange(Directory.GetDirectories(currentDirectory).OrderBy(d => d).Select(d => System.IO.Path.GetFileName(d) + "/"));
            if (PickerMode == FilePickerMode.File)
            {
                entries.AddRange(Directory.GetFiles(currentDirectory).OrderBy(f => f).Select(System.IO.Path.GetFileName));
            }
            tvPath.Text = currentDirectory;
            // The adapter gets a copy in the same order, while the click handler indexes entries,
            // so list positions and entries line up.
            lvFiles.Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, entries.ToList());
        }

        private void LvFiles_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            string entry = entries[e.Position];
            if (entry == "..")
            {
                // Reached only when ".." was listed, which RefreshList does only when a parent
                // exists, so GetParent is not null here.
                currentDirectory = Directory.GetParent(currentDirectory).FullName;
                RefreshList();
            }
            else if (entry.EndsWith("/"))
            {
                currentDirectory = System.IO.Path.Combine(currentDirectory, entry.TrimEnd('/'));
                RefreshList();
            }
            else
            {
                FileSelected?.Invoke(this, System.IO.Path.Combine(currentDirectory, entry));
            }
        }
    }
}
