/*
 * Base for the app's MvvmCross activities. It records the newest instance for ExecutionHelper,
 * refreshes ResolutionHelper on configuration changes, and tracks visibility between OnResume and
 * OnPause. Once the view model is set, it loads the subclass layout, then calls InitView,
 * InitAnimation and CreateBinding in that order, so bindings can target views that already exist.
 */
using Android.App;
using Android.Content.Res;
using Android.OS;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Core.ViewModels.Base;
using Zenvafen.Ralvolor.Droid.Helpers;
using Android.Views;
using Cirrious.MvvmCross.Droid.Views;

namespace Zenvafen.Ralvolor.Droid.Views.Base
{
	[Activity]
	public abstract class BaseActivityView : MvxActivity
	{
		private View _rootViewgroup;

		protected abstract int LayoutId { get; }
		protected abstract void InitView();
		protected abstract void CreateBinding();

		#region Init
		public bool IsVisible { get; private set; }
        public BaseActivityView()
		{
			// save current activity instance for ExecutionHelper
			ExecutionHelper.CurrentActivity = this;
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			// refresh resolution and pixel size value for ResolutionHelper
			ResolutionHelper.RefreshStaticVariable(this);
			base.OnConfigurationChanged(newConfig);
		}

		protected override void OnResume()
		{
			base.OnResume();
			IsVisible = true;
		}

		protected override void OnPause()
		{
			base.OnPause();
			IsVisible = false;
		}

		protected virtual void InitAnimation()
		{
			
		}

		protected override void OnViewModelSet()
		{
			// load layout
			SetContentView(LayoutId);

			_rootViewgroup = FindViewById(Android.Resource.Id.Content);
			// Letting the content root take focus on touch pulls focus off an edit field when
			// empty space is tapped. The resulting focus change hides the keyboard in
			// OnViewFocusChange.
			_rootViewgroup.FocusableInTouchMode = true;
			_rootViewgroup.Clickable = true;
			_rootViewgroup.FocusChange += OnViewFocusChange;
			InitView();
			InitAnimation();
			CreateBinding();
		}
		#endregion

		#region Keyboard handle
		protected void HideKeyboard()
		{
			KeyboardHelper.HideKeyboard(_rootViewgroup);
		}

		protected void OnViewFocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (e.HasFocus)
			{
				KeyboardHelper.HideKeyboard(sender as View);
			}
		}
		#endregion
	}
}
