/*
 * Hosts one diary child fragment chosen by the current user's purpose. WEIGHT users get a tab
 * fragment, which is given the user's hid as an argument; every other purpose gets a journal
 * fragment. The choice is made each time the view is created, and the remembered purpose stops the
 * child from being replaced when it has not changed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
  public class DiaryHomeFragment : Android.Support.V4.App.Fragment
  {
    private AppCore core;
    private Button toolbarButton;
    private Toolbar toolbar;
    private TextView toolbarTitle;
    private const int DIARY_NEW_EDIT_REQUEST_CODE = 0;
    
    #region Overrides
    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      core = ApplicationCore.instance;
      HasOptionsMenu = true;
    }


    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      // The replace is committed before the layout is inflated, but Commit only schedules the
      // transaction, so it runs once the diaryFragment container exists.
      setDiaryFragment();

      return inflater.Inflate(Resource.Layout.fragment_diary_home, container, false);
    }
        #endregion

    /// <summary>
    /// Starts at Unknown, so the first call installs a child for any purpose except Unknown. If the
    /// user's purpose is Unknown, nothing is shown.
    /// </summary>
    private UserPurpose state = UserPurpose.Unknown;

    private void setDiaryFragment()
    {
      var fragmentManager = ChildFragmentManager;

      if (state != core.CurrentUser.purpose)
      {
        state = core.CurrentUser.purpose;

        if (state == UserPurpose.WEIGHT)
        {
          var fragment = new DiaryTabFragment();
          var bundle = new Bundle();
          bundle.PutString("hid", ApplicationCore.instance.CurrentUser.Hid);
          fragment.Arguments = bundle;
          var transaction = fragmentManager.BeginTransaction();
          transaction.Replace(Resource.Id.diaryFragment, fragment, "Tab");
          transaction.Commit();
        }
        else
        {
          var fragment = new DiaryJournalFragment();
          var transaction = fragmentManager.BeginTransaction();
          transaction.Replace(Resource.Id.diaryFragment, fragment, "Journal");
          transaction.Commit();


        }

      }

    }

    #region OptionMenu
    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
      base.OnCreateOptionsMenu(menu, inflater);
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      // Only an item whose id matches the child container is reported as handled; everything else
      // is passed on.
      if (item.ItemId == Resource.Id.diaryFragment)
        return true;

      return false;
    }


    #endregion

  }
}
