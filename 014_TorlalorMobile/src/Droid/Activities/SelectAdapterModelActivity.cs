/*
 * Lets the user pick a diagnostic adapter model from a list of image headers, then hands off to
 * adapter selection. Each DiagnosticAdapter from the view model becomes an AdapterModelListItem in
 * the same order, so a clicked row position indexes the model array directly. The view model opens
 * the next screen through the ShowAdapterSelectionView delegate set in OnCreate, and a successful
 * result from that screen finishes this one.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.Model;
using Android.Media;
using GalaSoft.MvvmLight.Helpers;
using System.Collections.Generic;
using Torlalor.Mobile.ViewModel;
using Android.Content.PM;
using Android.Graphics;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "SelectAdapterModelActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    class SelectAdapterModelActivity : TorlalorActivity, AdapterView.IOnItemClickListener
    {
        /// <summary>
        /// Matched in OnActivityResult to recognise the result of the adapter selection screen.
        /// </summary>
        const int SelectAdapterRequestCode = 1;

        public SelectAdapterModelViewModel AdapterModelViewModel
        {
            get { return App.ViewModelLocator.SelectAdapterModelViewModel; }
        }

        public ListView AdapterList
        {
            get { return FindViewById<ListView>(Resource.Id.listView); }
        }

        /// <summary>
        /// Keeps a reference to each binding so it stays alive as long as the activity.
        /// </summary>
        List<Binding> Bindings = new List<Binding>();

        /// <summary>
        /// Row position maps to DiagnosticAdapters because GetImageListItems builds the rows in the
        /// same order.
        /// </summary>
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            var model = AdapterModelViewModel.DiagnosticAdapters[position];
            AdapterModelViewModel.AdapterModelSelectedCommand.Execute(model);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.selectAdapterModel);

            // The view model calls this delegate to navigate; starting for a result lets
            // OnActivityResult react when that screen closes.
            AdapterModelViewModel.ShowAdapterSelectionView = () =>
            {
                StartActivityForResult(typeof(SelectAdapterActivity), SelectAdapterRequestCode);
            };

            // Binds the view model's Title to the activity's Title in one direction.
            this.Bindings.Add(
                this.SetBinding(() => AdapterModelViewModel.Title, () => this.Title)
           );
            
            // Rows are built once here from the current DiagnosticAdapters array.
            var listItems = GetImageListItems(this.AdapterModelViewModel.DiagnosticAdapters);
            AdapterList.Adapter = new AdapterModelListAdapter(this, listItems);
            AdapterList.OnItemClickListener = this;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Any other request code, or a cancelled result, leaves this activity open so the user
            // can choose again.
            if (requestCode == SelectAdapterRequestCode && resultCode == Result.Ok)
            {
                // The user has successfully selected an adapter, finish this activity so the user flow
                // will produce the live monitor screen.
                this.Finish();
            }
        }

        // Get the image resource and header label from each adapter model
        AdapterModelListItem[] GetImageListItems(DiagnosticAdapter[] models)
        {
            // Same length as the input, so row idx always holds the item for model idx; an empty
            // array gives an empty list.
            var rows = new AdapterModelListItem[models.Length];
            // For each DiagnosticAdapter, create a AdapterModelListItem, which is simply
            // an image and a string to populate a view that looks like a header
            for (int idx = 0; idx < models.Length; idx++)
            {
                rows[idx] = GetImageListItem(models[idx]);
            }
            return rows;
        }

        AdapterModelListItem GetImageListItem(DiagnosticAdapter model)
        {
            // Stays -1 when Model matches no case; Unknown gets the generic category icon instead.
            int drawable = -1;

            // Get the drawable image directly from the adapter model
            switch (model.Model)
            {
                case DiagnosticAdapterModel.Lite:
                    drawable = Resource.Drawable.i_liteAdapter;
                    break;
                case DiagnosticAdapterModel.LitePlus:
                    drawable = Resource.Drawable.i_litePlusAdapter;
                    break;
                case DiagnosticAdapterModel.Advanced:
                    drawable = Resource.Drawable.i_advAdapter;
                    break;
                case DiagnosticAdapterModel.Navigator:
                    drawable = Resource.Drawable.i_navAdapter;
                    break;
                case DiagnosticAdapterModel.Unknown:
                    drawable = Resource.Drawable.i_categories_normal;
                    break;
            }

            // The adapter's Description becomes the header label shown beside the chosen image.
            return new AdapterModelListItem(model.Description, drawable);
        }

    }
}
