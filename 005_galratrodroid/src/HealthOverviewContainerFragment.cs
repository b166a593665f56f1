/*
 * One page of the overview pager, hosting a HealthOverviewStatusViewFragment for member Hid inside
 * a FrameLayout it creates itself. Hid is written to the saved state and read back in OnCreate, so
 * a recreated page still shows the same member.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
	/// <summary>
	/// One page of the overview pager: the status view of the member with this Hid.
	/// </summary>
	public class HealthOverviewContainerFragment : Android.Support.V4.App.Fragment
	{
		public string Hid { get; set; }

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null)
				Hid = savedInstanceState.GetString("hid");
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutString("hid", Hid);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// A generated id gives every page's container its own id, so each page's child
			// transaction replaces content in its own frame only.
			var view = new FrameLayout(Activity) { Id = Android.Views.View.GenerateViewId() };
			ChildFragmentManager.BeginTransaction()
				.Replace(view.Id, new HealthOverviewStatusViewFragment { Hid = Hid })
				.Commit();
			return view;
		}
	}
}
