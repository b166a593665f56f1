/*
 * Profile screen in the tab bar; its OnShow override awaits the base OnShow and adds nothing else.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;

namespace Express.Droid.Views.Profile
{
    [Register("express.droid.views.profile.ProfileView")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class ProfileView : BaseFragment<ProfileViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_profile;

        public override async Task OnShow()
        {
            await base.OnShow();
        }
    }
}
