/*
 * Shows the terms-of-use screen, whose content comes entirely from its layout and which is tied to
 * `TermOfUserViewModel` with no property bindings.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Droid.Views.Base;
using Cirrious.MvvmCross.Binding.BindingContext;

namespace Zenvafen.Ralvolor.Droid.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class TermOfUserView : BaseActivityView
    {
        protected override int LayoutId
        {
            get { return Resource.Layout.TermOfUserView; }
        }

        

        /// <summary>
        /// No runtime view setup; the layout supplies everything.
        /// </summary>
        protected override void InitView()
        {
        }

        protected override void CreateBinding()
        {
            var set = this.CreateBindingSet<TermOfUserView, TermOfUserViewModel>();

            
            // Binds the view to the view model without any property mappings.
            set.Bind(this);

            set.Apply();
        }

    }
}
