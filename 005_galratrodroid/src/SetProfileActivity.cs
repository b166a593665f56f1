/*
 * Runs a step-by-step profile wizard in one activity, which swaps a fixed pool of question
 * fragments in and out of a single frame, and all of them share one SetProfileViewModel. Each
 * fragment writes its answer both to the view model and to the "GalraTro" shared preferences, and
 * the activity replays those preferences on start to rebuild the point where the user stopped. The
 * forward path is not stored; each fragment's next property works it out from the purpose and
 * target disease chosen so far. Reading next also links the following fragment's pre back to the
 * caller, and the back button follows those links. After every answer a fragment asks the activity
 * to refresh its buttons, which decides whether Next is enabled or reads FINISH. Finishing saves
 * the profile through the view model, clears the preferences and moves on to another activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;
using galratro.application;
using System;
using Android.Text;
using static Android.Views.ViewGroup;

namespace galratro.droid
{
    /// <summary>
    /// Implements both support interfaces so that each fragment can reach the shared model, the
    /// fragment pool and the button refresh by casting its host activity.
    /// </summary>
    [Activity(Label = "設定個人資料")]
    public class SetProfileActivity : ActivityBase, ISupportSetProfileViewModel, ISupportSetProfileFragment
    {
        /// <summary>
        /// These explicit implementations hand out the model and the pool typed as object.
        /// SetProfileFragment.OnAttach casts them back to SetProfileViewModel and the FragmentType
        /// dictionary, so the concrete types here and there must stay the same.
        /// </summary>
        object ISupportSetProfileViewModel.model { get { return model; } }
        object ISupportSetProfileViewModel.fragmentList { get { return fragmentList; } }

        /// <summary>
        /// Application core handed to the view model when it is created in OnCreate.
        /// </summary>
        AppCore core;

        /// <summary>
        /// Preference keys shared by the fragments that save answers and by getSaveStatus that
        /// replays them; renaming one on one side only stops that answer from resuming. Gender,
        /// Purpose and FollowSelf hold int codes, Height and Weight hold floats, and the rest hold
        /// text.
        /// </summary>
        const string Const_Gender = "Gender";
        const string Const_BirthDay = "BirthDay";
        const string Const_Height = "Height";
        const string Const_Weight = "Weight";
        const string Const_Purpose = "Purpose";
        const string Const_FollowSelf = "FollowSelf";
        const string Const_BloodSugar = "BloodSugar";
        const string Const_BloodPressure_DIA = "BloodPressure_DIA";
        const string Const_BloodPressure_SYS = "BloodPressure_SYS";

        /// <summary>
        /// Keys of the fragment pool, one per question screen. FollowFamily can be reached from
        /// Purpose, FollowSelf or a measurement screen, depending on the answers.
        /// </summary>
        public enum FragmentType
        {
            Gender,
            BirthDay,
            Height,
            Weight,
            Purpose,
            FollowSelf,
            BloodSugar,
            BloodPressure,
            FollowFamily
        }

        /// <summary>
        /// SetProfile Model
        /// </summary>
        public SetProfileViewModel model { get; set; }

        /// <summary>
        /// New profile info
        /// </summary>
        private Dictionary<string, object> newProfile { get; set; }

        /// <summary>
        /// Fragment pool
        /// </summary>
        private Dictionary<FragmentType, SetProfileFragment> fragmentList { get; set; }

        /// <summary>
        /// Wizard controls looked up in initUI; the Next button doubles as the FINISH button when
        /// its label changes.
        /// </summary>
        private Button btnPre { get; set; }
        private Button btnNext { get; set; }
        private TextView lblsetProfileStep { get; set; }
        private TextView lblsetProfileSelfInfo { get; set; }
        /// <summary>
        /// currFragment is the screen shown now; preFragment only holds the old current screen
        /// while initPreFragment links it to the new one.
        /// </summary>
        private SetProfileFragment currFragment { get; set; }
        private SetProfileFragment preFragment { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            newProfile = new Dictionary<string, object>();

            core = ApplicationCore.instance;
            model = new SetProfileViewModel(core);

            // The pool must exist before getSaveStatus indexes it, and getSaveStatus must run
            // before initUI, which reads currFragment.pre for the back button and then shows
            // currFragment.
            initFragment();

            getSaveStatus();

            // 開始畫面
            initUI();

            // The phone number passed by the starting activity goes into the model; without that
            // extra, GetStringExtra gives null and null is what gets stored.
            string strPhone = Intent.GetStringExtra("phone");
            model.stringValue("phone", strPhone);
        }

        /// <summary>
        /// Replays answers saved in the "GalraTro" preferences, in the order the screens are asked,
        /// so an interrupted sign-up resumes where it stopped. Each missing answer (-1 or an empty
        /// string) returns at once, leaving currFragment on the first unanswered screen. Each
        /// initPreFragment call moves one screen forward and links it back to the one before, so
        /// the back button retraces the same path.
        /// </summary>
        private void getSaveStatus()
        {
            // Same file name and private mode the fragments write to; setProfile clears this file
            // once the profile is saved.
            var settings = GetSharedPreferences("GalraTro", FileCreationMode.Private);

            // 性別
            var gender = settings.GetInt(Const_Gender, -1);

            // -1 is the default for a missing key, so no saved gender means nothing was saved at
            // all, and the wizard stays on the gender screen set by initFragment.
            if (gender.Equals(-1))
            {
                return;
            }

            // Codes match SetGenderFragment.OnCheckedChanged: 0 is male and 1 is female.
            switch (gender)
            {
                case 0:
                    model.Gender = UserGender.Male;
                    currFragment = fragmentList[FragmentType.Gender];
                    break;
                case 1:
                    model.Gender = UserGender.Female;
                    currFragment = fragmentList[FragmentType.Gender];
                    break;
            }

            // 生日
            initPreFragment(FragmentType.BirthDay);
            // The birthday screen is made current before its answer is checked, so when the answer
            // is missing the wizard stops on that screen with its back link to gender already in
            // place.
            var birthday = settings.GetString(Const_BirthDay, string.Empty);

            if (string.IsNullOrEmpty(birthday))
            {
                return;
            }

            // Stored as yyyy-MM-dd text, the same form SetBirthDayFragment writes.
            model.stringValue("birthday", birthday);

            // 身高
            initPreFragment(FragmentType.Height);
            // Height and weight are saved as floats and go back into the model as doubles.
            var height = settings.GetFloat(Const_Height, -1);

            if (height.Equals(-1))
            {
                return;
            }

            model.doubleValue("height", height);

            // 體重
            initPreFragment(FragmentType.Weight);
            var weight = settings.GetFloat(Const_Weight, -1);

            if (weight.Equals(-1))
            {
                return;
            }

            model.doubleValue("weight", weight);

            // 使用目的
            initPreFragment(FragmentType.Purpose);
            var purpose = settings.GetInt(Const_Purpose, -1);

            if (purpose.Equals(-1))
            {
                return;
            }

            // Codes match SetPurposeFragment: 1 is self, 2 is family and 3 is both. Family skips
            // the disease questions and links straight to the family screen.
            switch (purpose)
            {
                case 1:
                    model.Purpose = UserPurpose.Self;
                    initPreFragment(FragmentType.FollowSelf);
                    break;
                case 2:
                    model.Purpose = UserPurpose.Family;
                    initPreFragment(FragmentType.FollowFamily);
                    break;
                case 3:
                    model.Purpose = UserPurpose.Hybird;
                    initPreFragment(FragmentType.FollowSelf);
                    break;
            }

            // 追蹤自己
            var followSelf = settings.GetInt(Const_FollowSelf, -1);

            // Only the self and both purposes pass through the disease question. Its codes are 1
            // for blood pressure, 2 for blood sugar and 3 for weight, as SetFollowSelfFragment
            // saves them.
            if (model.Purpose != UserPurpose.Family)
            {
                if (followSelf.Equals(-1))
                {
                    return;
                }

                switch (followSelf)
                {
                    case 1:
                        model.Targetdisease = UserTargetdisease.BloodPressure;
                        initPreFragment(FragmentType.BloodPressure);
                        break;
                    case 2:
                        model.Targetdisease = UserTargetdisease.BloodSugar;
                        initPreFragment(FragmentType.BloodSugar);
                        break;
                    case 3:
                        model.Targetdisease = UserTargetdisease.BMI;

                        // Weight has no measurement screen, so a both purpose goes on to the
                        // family screen and a self purpose ends the resume here.
                        if (model.Purpose == UserPurpose.Hybird)
                        {
                            initPreFragment(FragmentType.FollowFamily);
                        }

                        break;
                }
            }

            // For a blood-sugar target the saved A1c text, which may be "N" from the don't-know
            // box, goes back into the model before the family screen is linked for the both
            // purpose.
            if (model.Purpose != UserPurpose.Family)
            {
                if (model.Targetdisease == UserTargetdisease.BloodSugar)
                {
                    // 血糖
                    var bloodSugar = settings.GetString(Const_BloodSugar, string.Empty);

                    if (string.IsNullOrEmpty(bloodSugar))
                    {
                        return;
                    }

                    model.stringValue("a1c", bloodSugar);

                    // 追蹤家人
                    if (model.Purpose == UserPurpose.Hybird)
                    {
                        initPreFragment(FragmentType.FollowFamily);
                    }
                }
            }

            // For a blood-pressure target only the systolic value decides whether the measurement
            // was answered; the diastolic one is read without its own check.
            if (model.Purpose != UserPurpose.Family)
            {
                if (model.Targetdisease == UserTargetdisease.BloodPressure)
                {
                    // 血壓
                    var bloodPressure_SYS = settings.GetString(Const_BloodPressure_SYS, string.Empty);

                    if (string.IsNullOrEmpty(bloodPressure_SYS))
                    {
                        return;
                    }

                    model.stringValue("sys", bloodPressure_SYS);

                    var bloodPressure_DIA = settings.GetString(Const_BloodPressure_DIA, string.Empty);
                    // Diastolic text is saved with the " / " prefix the picker shows, so the
                    // prefix is stripped before it goes into the model; " / 90" becomes "90".
                    model.stringValue("dia", bloodPressure_DIA.Replace(" / ", string.Empty));

                    // 追蹤家人
                    if (model.Purpose == UserPurpose.Hybird)
                    {
                        initPreFragment(FragmentType.FollowFamily);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the resume path one screen forward: the screen that was current becomes the new
        /// screen's pre. For example, once gender is answered, initPreFragment(BirthDay) makes
        /// birthday current with pre pointing at gender.
        /// </summary>
        private void initPreFragment(FragmentType type)
        {
            this.preFragment = currFragment;
            this.currFragment = fragmentList[type];
            this.currFragment.pre = preFragment;
        }

        /// <summary>
        /// If user press back, go back to the previous fragment
        /// </summary>
        public override void OnBackPressed()
        {
            // currFragment moves to the previous screen before the framework pops the back stack
            // entry that setNextFragment pushed; when no entry is left, base.OnBackPressed closes
            // the activity.
            currFragment = currFragment.pre;
            base.OnBackPressed();
        }

        /// <summary>
        /// 初始化Fragment
        /// </summary>
        private void initFragment()
        {
            // One instance per screen lives for the whole activity, so going back and forth reuses
            // the same fragment objects and keeps their fields between visits.
            fragmentList = new Dictionary<FragmentType, SetProfileFragment>
            {
                { FragmentType.Gender, new SetGenderFragment() },
                { FragmentType.BirthDay, new SetBirthDayFragment() },
                { FragmentType.Height, new SetHeightFragment() },
                { FragmentType.Weight, new SetWeightFragment() },
                { FragmentType.Purpose, new SetPurposeFragment() },

                { FragmentType.FollowSelf, new SetFollowSelfFragment() },
                { FragmentType.BloodSugar, new SetBloodSugarFragment() },
                { FragmentType.BloodPressure, new SetBloodPressureFragment() },
                { FragmentType.FollowFamily, new SetFollowFamilyFragment() }
            };

            // 性別fragment
            currFragment = fragmentList[FragmentType.Gender];
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void initUI()
        {
            // 初始化畫面
            SetContentView(Resource.Layout.setProfile_activity);
            lblsetProfileStep = FindViewById<TextView>(Resource.Id.lblsetProfileStep);
            lblsetProfileSelfInfo = FindViewById<TextView>(Resource.Id.lblsetProfileSelfInfo);
            btnPre = FindViewById<Button>(Resource.Id.SetProfilePreQues);
            btnNext = FindViewById<Button>(Resource.Id.SetProfileNextQues);

            lblsetProfileStep.Text = ApplicationCore.instance.lang("setProfileStep2");
            lblsetProfileSelfInfo.Text = ApplicationCore.instance.lang("SetProfileSelfInfo");
            btnPre.Text = ApplicationCore.instance.lang("PreQues");
            btnNext.Text = ApplicationCore.instance.lang("NextQues");

            // 按鈕事件綁定
            btnPre.Click += ChangeFragmentEventHandler;
            // Both buttons share one handler, which tells them apart by view id.
            btnNext.Click += ChangeFragmentEventHandler;

            // The back button is hidden when the starting screen has no pre, which after
            // getSaveStatus means the gender screen.
            btnPre.Visibility = (this.currFragment.pre == null) ? ViewStates.Invisible : ViewStates.Visible;
            btnNext.Visibility = ViewStates.Visible;

            // The first screen shown goes in without a back stack entry, so backing out of it has
            // nothing to pop.
            this.setInitFragment();
        }

        /// <summary>
        /// Change Fragment Handler
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void ChangeFragmentEventHandler(object sender, EventArgs e)
        {
            // Next either moves forward or, when its label equals the localized FINISH text set by
            // setButtonStatus, submits; the choice depends on that label comparison alone.
            switch (((Button)sender).Id)
            {
                case Resource.Id.SetProfileNextQues: // 下一個問題
                    if (btnNext.Text != ApplicationCore.instance.lang("FINISH"))
                    {
                        string txt = string.Empty;

                        if (this.currFragment is SetPurposeFragment)
                        {
                            txt = "6. ";
                        }

                        if (this.currFragment is SetBloodPressureFragment || this.currFragment is SetBloodSugarFragment)
                        {
                            txt = "8. ";
                        }

                        if (this.currFragment is SetFollowFamilyFragment)
                        {
                            ((SetFollowFamilyFragment)this.currFragment).title = txt;
                        }

                        // Reading next works out the following screen from the answers so far and
                        // sets that screen's pre to the current one, which is how the back button
                        // later returns here.
                        this.currFragment = this.currFragment.next;
                        // This transaction adds a back stack entry, which the system back key
                        // pops.
                        this.setNextFragment();
                        return;
                    }

                    // On the family screen the entered relation is sent first, and the profile is
                    // saved only after that succeeds. A failure shows its message and leaves the
                    // user on the screen.
                    if (this.currFragment is SetFollowFamilyFragment)
                    {
                        currFragment.Complete(new AppResultHandler()
                        {
                            Success = (result) =>
                            {
                                this.setProfile();
                            },
                            Fail = (ex) =>
                            {
                                // The message goes through RunOnUiThread so the dialog is built on
                                // the UI thread, whatever thread reports the failure.
                                RunOnUiThread(() =>
                                {
                                    showMessage(string.Empty, ex.Message);
                                });
                            }
                        });

                        return;
                    }

                    // Other final screens have nothing extra to send and save directly: a
                    // measurement screen with purpose Self, or the disease screen with weight and
                    // Self.
                    this.setProfile();
                break;
                case Resource.Id.SetProfilePreQues: // 上一個問題
                    // Going back always lands on a screen with a next, so the plain label is
                    // restored; the refresh triggered by the fragment swap then recomputes it.
                    btnNext.Text = ApplicationCore.instance.lang("NextQues");
                    this.currFragment = this.currFragment.pre;
                    this.setPreFragment();
                break;
            }
        }

        /// <summary>
        /// 設定個人資料
        /// </summary>
        private void setProfile()
        {
            // The view model sends the collected answers through its own setProfile, and the
            // wizard moves on only when that succeeds.
            model.setProfile(new AppResultHandler()
            {
                Success = (result) =>
                {
                    // Family-only users go to SetProfileCompleteActivity, and self or both users
                    // go to SetEquipmentActivity. Any other purpose starts no activity but still
                    // finishes this one.
                    switch (this.model.Purpose)
                    {
                        case UserPurpose.Family: // 追蹤家人

                            StartActivity(typeof(SetProfileCompleteActivity));

                        break;
                        case UserPurpose.Self: // 追蹤自己
                        case UserPurpose.Hybird: // 兩個都有

                            StartActivity(typeof(SetEquipmentActivity));

                        break;
                    }

                    // Saved answers are wiped once the profile is stored, so the next time this
                    // activity opens, getSaveStatus finds nothing and starts at gender.
                    var settings = GetSharedPreferences("GalraTro", FileCreationMode.Private);
                    settings.Edit().Clear().Commit();

                    this.Finish();
                },
                Fail = (ex) =>
                {
                   // On failure the full exception text is shown; Finish is not called, so the
                   // wizard and its saved preferences stay as they were.
                   showErrorMessage(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Set next button status depending on whether user have selected something
        /// </summary>
        public void refreshButtonStatus()
        {
            // Fragments call this through ISupportSetProfileFragment on attach, on detach and
            // after each answer.
            this.setButtonStatus();
        }

        private void setButtonStatus()
        {
            // Starts from Next enabled with its plain label and then narrows by screen. Each read
            // of next below also relinks a pre pointer as a side effect.
            if (currFragment != null)
            {
                btnNext.Enabled = true;
                btnNext.Text = ApplicationCore.instance.lang("NextQues");

                // No pre means the first screen, and the only change here is hiding the back
                // button.
                if (currFragment.pre == null)
                {
                    btnPre.Visibility = ViewStates.Invisible;
                }
                else if (currFragment.next == null)
                {
                    // No next means the path ends here. The family screen always ends it, a
                    // measurement screen ends it for a Self purpose, and the disease screen ends
                    // it only for weight with Self. For example, purpose Self with blood sugar
                    // reaches BloodSugar, whose next is null, so Next reads FINISH.
                    if (currFragment is SetFollowFamilyFragment)
                    {
                        btnNext.Text = ApplicationCore.instance.lang("FINISH");
                    }
                    else if (currFragment is SetBloodPressureFragment || currFragment is SetBloodSugarFragment)
                    {
                        if (model.Purpose == UserPurpose.Self)
                        {
                            btnNext.Text = ApplicationCore.instance.lang("FINISH");
                        }
                    }
                    else if (currFragment is SetFollowSelfFragment && model.Targetdisease != UserTargetdisease.Unknown)
                    {
                        if (model.Targetdisease == UserTargetdisease.BMI && model.Purpose == UserPurpose.Self)
                        {
                            btnNext.Text = ApplicationCore.instance.lang("FINISH");
                        }
                    }
                    else
                    {
                        // Any other screen without a next still has an unanswered choice that
                        // decides the path, such as no purpose or no disease picked, so Next stays
                        // disabled.
                        btnNext.Enabled = false;
                    }
                }
                else
                {
                    // A middle screen shows both buttons with Next enabled.
                    btnPre.Visibility = ViewStates.Visible;
                    btnNext.Visibility = ViewStates.Visible;
                    btnNext.Enabled = true;
                }
            }

            // The checks below then override Enabled for screens that need their own answer,
            // whether or not the label reads FINISH; a null currFragment matches none of them.
            if (currFragment is SetGenderFragment)
            {
                btnNext.Enabled = !(model.Gender == UserGender.Unknown);
            }

            if (currFragment is SetBloodSugarFragment)
            {
                // An A1c of "N" from the don't-know box counts as answered.
                btnNext.Enabled = (model.stringValue("a1c") != string.Empty) ? true : false;
            }

            if (currFragment is SetBloodPressureFragment)
            {
                // Both values are needed; checking don't-know sets both to "N".
                btnNext.Enabled = (model.stringValue("sys") != string.Empty && model.stringValue("dia") != string.Empty) ? true : false;
            }

            if (currFragment is SetBirthDayFragment)
            {
                btnNext.Enabled = (model.stringValue("birthday") != string.Empty) ? true : false;
            }

            if (currFragment is SetHeightFragment)
            {
                btnNext.Enabled = (model.stringValue("height") != string.Empty) ? true : false;
            }

            if (currFragment is SetWeightFragment)
            {
                btnNext.Enabled = (model.stringValue("weight") != string.Empty) ? true : false;
            }
        }

        /// <summary>
        /// 初始化Fragment
        /// </summary>
        private void setInitFragment()
        {
            // The fragment's type name serves as its tag.
            this.FragmentManager.BeginTransaction()
                .Replace(Resource.Id.setprofile_framelayout, this.currFragment, this.currFragment.GetType().ToString())
                .Commit();
        }

        /// <summary>
        /// 進入下個Fragment
        /// </summary>
        private void setNextFragment()
        {
            // Forward moves add a back stack entry so the system back key can undo them.
            this.FragmentManager.BeginTransaction()
                .Replace(Resource.Id.setprofile_framelayout, this.currFragment, this.currFragment.GetType().ToString())
                .AddToBackStack(null)
                .Commit();
        }

        /// <summary>
        /// 進入上個Fragment
        /// </summary>
        private void setPreFragment()
        {
            // The entry pushed when this screen was left going forward is popped first. The
            // previous screen then goes in without a new entry, so going back does not grow the
            // stack; with no entry, as after resuming, only the replace happens.
            if (this.FragmentManager.BackStackEntryCount > 0)
            {
                this.FragmentManager.PopBackStack();
            }

            this.FragmentManager.BeginTransaction()
                .Replace(Resource.Id.setprofile_framelayout, this.currFragment, this.currFragment.GetType().ToString())
                .Commit();
        }

        /// <summary>
        /// 基礎Fragment
        /// </summary>
        public abstract class SetProfileFragment : global::Android.App.Fragment
        {
            /// <summary>
            /// _pre is set by initPreFragment when resuming and by the preceding screen's next
            /// getter while moving forward.
            /// </summary>
            private SetProfileFragment _pre { get; set; }

            /// <summary>
            /// _next only holds the result inside the next getter and is worked out again on each
            /// read.
            /// </summary>
            private SetProfileFragment _next;

            public SetProfileViewModel model { get; set; }

            /// <summary>
            /// The activity's shared pool, taken on attach; until then next has nothing to look up
            /// and returns null.
            /// </summary>
            private Dictionary<SetProfileActivity.FragmentType, SetProfileFragment> fragmentList { get; set; }

            /// <summary>
            /// Return Prev Fragment object
            /// </summary>
            public SetProfileFragment pre
            {
                get
                { return this._pre; }
                set
                { _pre = value; }
            }

            /// <summary>
            /// Whether button status was refreshed on attach to activity
            /// </summary>
            private bool isRefreshButtonStatus = false;

            /// <summary>
            /// Refresh button statu
            /// </summary>
            protected void RefreshButtonStatu()
            {
                // The host is checked instead of assumed, so a fragment attached to any other
                // activity skips the refresh.
                if (this.Activity is ISupportSetProfileFragment)
                {
                    ((ISupportSetProfileFragment)this.Activity).refreshButtonStatus();
                }
            }

            /// <summary>
            /// Return Next Fragment object
            /// </summary>
            public SetProfileFragment next
            {
                get
                {
                    // Reset on every read, so changing the purpose or disease answer changes the
                    // path the next time this is read.
                    _next = null;

                    if (this.fragmentList == null)
                    {
                        return _next;
                    }

                    // Gender, birthday, height and weight follow a fixed order; from purpose on,
                    // the answers pick the branch. An answer still Unknown matches no case and
                    // leaves null, and the family screen has no branch, so its next is null.
                    if (this is SetGenderFragment)
                    {
                        _next = fragmentList[FragmentType.BirthDay];
                    }
                    else if (this is SetBirthDayFragment)
                    {
                        _next = fragmentList[FragmentType.Height];
                    }
                    else if (this is SetHeightFragment)
                    {
                        _next = fragmentList[FragmentType.Weight];
                    }
                    else if (this is SetWeightFragment)
                    {
                        _next = fragmentList[FragmentType.Purpose];
                    }
                    else if (this is SetPurposeFragment)
                    {
                        switch (this.model.Purpose)
                        {
                            case UserPurpose.Self:
                                _next = fragmentList[FragmentType.FollowSelf];
                                break;
                            case UserPurpose.Family:
                                _next = fragmentList[FragmentType.FollowFamily];
                                break;
                            case UserPurpose.Hybird:
                                _next = fragmentList[FragmentType.FollowSelf];
                                break;
                        }
                    }
                    else if (this is SetFollowSelfFragment)
                    {
                        switch (this.model.Targetdisease)
                        {
                            case UserTargetdisease.BloodPressure:
                                _next = fragmentList[FragmentType.BloodPressure];
                                break;
                            case UserTargetdisease.BloodSugar:
                                _next = fragmentList[FragmentType.BloodSugar];
                                break;
                            // Weight needs no measurement screen: with the both purpose the family
                            // screen follows, and with self the path ends.
                            case UserTargetdisease.BMI:

                                if (model.Purpose == UserPurpose.Hybird)
                                {
                                    _next = fragmentList[FragmentType.FollowFamily];
                                }

                                break;
                        }
                    }
                    else if (this is SetBloodPressureFragment)
                    {
                        if (this.model.Purpose == UserPurpose.Hybird)
                        {
                            _next = fragmentList[FragmentType.FollowFamily];
                        }
                    }
                    else if (this is SetBloodSugarFragment)
                    {
                        if (this.model.Purpose == UserPurpose.Hybird)
                        {
                            _next = fragmentList[FragmentType.FollowFamily];
                        }
                    }

                    // Linking the chosen screen back to this one lets the back button retrace a
                    // path that is decided at run time.
                    if (this._next != null)
                    {
                        this._next._pre = this;
                    }

                    return this._next;
                }
            }

            /// <summary>
            /// Attach to activity
            /// </summary>
            /// <param name="activity">Activity.</param>
            public override void OnAttach(Activity activity)
            {
                base.OnAttach(activity);

                // Model and pool come from the host through ISupportSetProfileViewModel and are
                // cast back to their concrete types.
                if (activity is ISupportSetProfileViewModel)
                {
                    model = (SetProfileViewModel)((ISupportSetProfileViewModel)activity).model;
                    fragmentList = (Dictionary<FragmentType, SetProfileFragment>)((ISupportSetProfileViewModel)activity).fragmentList;
                }

                // The buttons are refreshed once this screen is attached, so they reflect the
                // screen now shown; the flag stops OnAttach(Context) from repeating the refresh.
                if (activity is ISupportSetProfileFragment)
                {
                    ((ISupportSetProfileFragment)activity).refreshButtonStatus();
                    isRefreshButtonStatus = true;
                }
            }

            /// <summary>
            /// Attach to context
            /// </summary>
            /// <param name="context">Context.</param>
            public override void OnAttach(Context context)
            {
                base.OnAttach(context);

                // Fills in the model and the pool only if the Activity overload has not already
                // done so.
                if (context is ISupportSetProfileViewModel)
                {
                    if (model == null)
                    {
                        model = (SetProfileViewModel)((ISupportSetProfileViewModel)context).model;
                    }

                    if (fragmentList == null)
                    {
                        fragmentList = (Dictionary<FragmentType, SetProfileFragment>)((ISupportSetProfileViewModel)context).fragmentList;
                    }
                }

                // Refreshes only if the Activity overload has never run for this instance; once
                // set, the flag stays true.
                if (!isRefreshButtonStatus && context is ISupportSetProfileFragment)
                {
                    ((ISupportSetProfileFragment)context).refreshButtonStatus();
                }
            }

            /// <summary>
            /// Detach
            /// </summary>
            public override void OnDetach()
            {
                base.OnDetach();

                // Refreshes again as the outgoing screen leaves, when the activity's currFragment
                // already points at the incoming one.
                if (this.Activity is ISupportSetProfileFragment)
                {
                    ((ISupportSetProfileFragment)this.Activity).refreshButtonStatus();
                }
            }

            /// <summary>
            /// 其他都沒完成
            /// </summary>
            public virtual void Complete(AppResultHandler handler)
            {
            }

            /// <summary>
            /// 跳出選擇畫面
            /// </summary>
            public void showPickerDialog(List<Dictionary<string, string>> lstResource, string title, List<TextView> lstTarget, List<int> intIndex)
            {
                // Nothing is shown for an empty resource or index list. lstResource holds one
                // dictionary per wheel, and intIndex holds each wheel's start position and
                // receives the chosen positions back.
                if (lstResource.Count == 0 || intIndex.Count == 0)
                {
                    return;
                }

                // Exactly two dictionaries turn on the right wheel; any other count uses the left
                // wheel only.
                bool isUseDoublePicker = (lstResource.Count == 2);

                var builder = new AlertDialog.Builder(this.Activity.Window.Context, Resource.Style.DialogStyle);
                var dialog = builder.Create();
                // The dialog sits at the bottom at full width, with a Y offset of 50.
                var mParams = dialog.Window.Attributes;
                mParams.Gravity = GravityFlags.Bottom;
                mParams.Width = LayoutParams.MatchParent;
                mParams.Height = LayoutParams.WrapContent;
                mParams.X = 0;
                mParams.Y = 50;

                var view = this.Activity.LayoutInflater.Inflate(Resource.Layout.DoublePickerDialog, null, false);
                var txtPickerTitle = view.FindViewById<TextView>(Resource.Id.txtPickerTitle);
                var pickerLeft = view.FindViewById<NumberPicker>(Resource.Id.pickerLeft);
                var pickerRight = view.FindViewById<NumberPicker>(Resource.Id.pickerRight);

                txtPickerTitle.Text = title;

                // picker有兩個都顯示
                pickerLeft.MinValue = 0;
                // Wheel positions run from 0 to count - 1 and display the dictionary values, so
                // the index is a position and not the number shown. On the height wheel built from
                // 80 to 220, position 90 shows "170".
                pickerLeft.MaxValue = lstResource[0].Count - 1;
                pickerLeft.Value = intIndex[0];
                pickerLeft.SetDisplayedValues(lstResource[0].Values.ToArray());

                if (isUseDoublePicker)
                {
                    pickerRight.Visibility = ViewStates.Visible;
                    pickerRight.MinValue = 0;
                    pickerRight.MaxValue = lstResource[1].Count - 1;
                    pickerRight.Value = intIndex[1];
                    pickerRight.SetDisplayedValues(lstResource[1].Values.ToArray());
                }

                var btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
                var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

                btnOk.Text = ApplicationCore.instance.lang("OK");
                // On OK the left value goes into the first target, and the chosen positions are
                // written back into intIndex. The caller keeps that list, so the dialog reopens
                // where the user left it.
                btnOk.Click += (sender, e) =>
                {
                    lstTarget[0].Text = lstResource[0].Values.ToArray()[pickerLeft.Value];
                    intIndex[0] = pickerLeft.Value;

                    if (isUseDoublePicker)
                    {
                        // With two targets each wheel fills its own view; with one target the
                        // right value is appended, so "170" and ".5" become "170.5".
                        if (lstTarget.Count == 2)
                        {
                            lstTarget[1].Text = lstResource[1].Values.ToArray()[pickerRight.Value];
                        }
                        else
                        {
                            lstTarget[0].Text += lstResource[1].Values.ToArray()[pickerRight.Value];
                        }

                        intIndex[1] = pickerRight.Value;
                    }

                    // Setting Text fires the targets' AfterTextChanged handlers, which save the
                    // value; the refresh then updates the wizard buttons.
                    this.RefreshButtonStatu();
                    dialog.Cancel();
                };

                btnCancel.Text = ApplicationCore.instance.lang("CANCEL");
                btnCancel.Click += (sender, e) =>
                {
                    dialog.Cancel();
                };

                dialog.SetView(view);
                dialog.Show();
            }

            /// <summary>
            /// 取得數字區間的 Dictionary
            /// </summary>
            public Dictionary<string, string> getNumberDictionary(string format, int min, int max)
            {
                // An inverted range gives an empty dictionary, which showPickerDialog refuses to
                // display.
                if (min > max)
                {
                    // exception, min < max
                    return new Dictionary<string, string>();
                }

                var result = new Dictionary<string, string>();

                // Key and value are the same formatted text: ".{0}" over 0 to 9 gives ".0" to
                // ".9", and " / {0}" over 30 to 210 gives " / 30" to " / 210". A format without
                // {0} repeats one key, and Add throws on the second.
                format = (string.IsNullOrEmpty(format)) ? "{0}" : format;

                for (int i = min; i <= max; i++)
                {
                    result.Add(string.Format(format, i.ToString()), string.Format(format, i.ToString()));
                }

                return result;
            }
        }

        /// <summary>
        /// 選擇性別的 Fragment
        /// </summary>
        public class SetGenderFragment : SetProfileFragment, RadioGroup.IOnCheckedChangeListener
        {
            private View _view { get; set; }
            private TextView lblsetProfileGender { get; set; }
            private RadioGroup radioGroupGender { get; set; }
            private RadioButton radioButtonMale { get; set; }
            private RadioButton radioButtonFeale { get; set; }
            /// <summary>
            /// Kept from OnCreateView so OnCheckedChanged can write without fetching the
            /// preferences again.
            /// </summary>
            private ISharedPreferences settings;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileGender_fragment, container, false);
                lblsetProfileGender = _view.FindViewById<TextView>(Resource.Id.lblsetProfileGender);
                radioGroupGender = _view.FindViewById<RadioGroup>(Resource.Id.radioGroupGender);
                radioButtonMale = _view.FindViewById<RadioButton>(Resource.Id.radioButtonMale);
                radioButtonFeale = _view.FindViewById<RadioButton>(Resource.Id.radioButtonFeale);

                // 設定標題文字
                lblsetProfileGender.Text = ApplicationCore.instance.lang("Which_gender");
                radioButtonMale.Text = ApplicationCore.instance.lang("Male");
                radioButtonFeale.Text = ApplicationCore.instance.lang("Female");

                settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);

                // The listener is attached before any radio is checked, so each restore below also
                // runs OnCheckedChanged and writes the model and the preference again.
                radioGroupGender.SetOnCheckedChangeListener(this);

                // Saved codes are 0 for male and 1 for female.
                var haveSaveStatus = settings.GetInt(Const_Gender, -1);

                if (!haveSaveStatus.Equals(-1))
                {
                    switch (haveSaveStatus)
                    {
                        case 0:
                            radioButtonMale.Checked = true;
                            model.Gender = UserGender.Male;
                            break;
                        case 1:
                            radioButtonFeale.Checked = true;
                            model.Gender = UserGender.Female;
                            break;
                    }
                }

                // The signed-in user's profile is used only when nothing was saved locally, and
                // its codes run the other way: "0" checks female and "1" checks male. The check
                // handler then saves them in the local coding.
                if (ApplicationCore.instance.CurrentUser != null)
                {
                    if (!string.IsNullOrEmpty(ApplicationCore.instance.CurrentUser.Profile["gender"]) && haveSaveStatus.Equals(-1))
                    {
                        switch (ApplicationCore.instance.CurrentUser.Profile["gender"])
                        {
                            case "0":
                                radioButtonFeale.Checked = true;
                                break;
                            case "1":
                                radioButtonMale.Checked = true;
                                break;
                        }
                    }
                }

                // Finally the radio is made to match the model, which also covers a gender set by
                // getSaveStatus.
                Activity.RunOnUiThread(() =>
                {
                    switch (model.Gender)
                    {
                        case UserGender.Female:
                            radioButtonFeale.Checked = true;
                            break;
                        case UserGender.Male:
                            radioButtonMale.Checked = true;
                            break;
                    }
                });

                return _view;
            }
           
            public void OnCheckedChanged(RadioGroup group, int checkedId)
            {
                // Saves 1 for female and 0 for male, the codes getSaveStatus reads.
                switch (checkedId)
                {
                    case Resource.Id.radioButtonFeale:
                        model.Gender = UserGender.Female;
                        settings.Edit().PutInt(Const_Gender, 1).Commit();
                        break;
                    case Resource.Id.radioButtonMale:
                        model.Gender = UserGender.Male;
                        settings.Edit().PutInt(Const_Gender, 0).Commit();
                        break;
                }

                RefreshButtonStatu();
            }
        }

        /// <summary>
        /// 選擇生日的 Fragment
        /// </summary>
        public class SetBirthDayFragment : SetProfileFragment
        {
            private View _view { get; set; }
            private LinearLayout btnSetBirthDay { get; set; }
            private TextView txtBirthDay { get; set; }
            private TextView txtAge { get; set; }
            private TextView lblSetProfileBirthDay { get; set; }

            /// <summary>
            /// 建立 fragment
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileBirthDay_fragment, container, false);
                var settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);
                lblSetProfileBirthDay = _view.FindViewById<TextView>(Resource.Id.lblSetProfileBirthDay);
                btnSetBirthDay = _view.FindViewById<LinearLayout>(Resource.Id.btnSetBirthDay);
                txtBirthDay = _view.FindViewById<TextView>(Resource.Id.txtBirthDay);
                txtAge = _view.FindViewById<TextView>(Resource.Id.txtAge);

                // 設定標題文字
                lblSetProfileBirthDay.Text = ApplicationCore.instance.lang("Which_BirthDay");
                txtBirthDay.Hint = ApplicationCore.instance.lang("BirthDay_Hint");

                // 若已經有生日(回來這個畫面會設定)
                if (ApplicationCore.instance.CurrentUser != null)
                {
                    // The account's birthday is used only when the model has none yet, so a date
                    // chosen in this session is not replaced when the screen is shown again.
                    if (!string.IsNullOrEmpty(ApplicationCore.instance.CurrentUser.Profile["birthday"]) && string.IsNullOrEmpty(model.stringValue("birthday")))
                    {
                        // Convert.ToDateTime parses with the current culture; the date is then
                        // kept as yyyy-MM-dd in both the model and the preferences.
                        DateTime birthDate = Convert.ToDateTime(ApplicationCore.instance.CurrentUser.Profile["birthday"]);
                        txtBirthDay.Text = model.getTWDate(birthDate.ToString("yyyy-MM-dd"));
                        // Age is padded to two digits, so 7 shows as "07".
                        txtAge.Text = model.getAge(birthDate).ToString("00");

                        model.stringValue("birthday", birthDate.ToString("yyyy-MM-dd"));
                        settings.Edit().PutString(Const_BirthDay, birthDate.ToString("yyyy-MM-dd")).Commit();

                        this.RefreshButtonStatu();
                    }
                }

                // 如果已選擇生日，就顯示選擇的生日字串
                if (!string.IsNullOrEmpty(model.stringValue("birthday")))
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        DateTime birthDate = Convert.ToDateTime(model.stringValue("birthday"));
                        txtAge.Text = model.getAge(birthDate).ToString("00");
                        txtBirthDay.Text = model.getTWDate(birthDate.ToString("yyyy-MM-dd"));
                    });
                }

                // The picker opens on 1 January of the year 50 years before today. Only the
                // confirm callback saves to the model and preferences and refreshes the buttons;
                // the change callback only previews age and date, and cancel puts back the old
                // date text.
                btnSetBirthDay.Click += delegate
                {
                    // 設定原始值(若使用者選擇取消，要設定回來)
                    string old = txtBirthDay.Text;

                    // 彈跳選擇器
                    PopupViewHelper.showDatePickerDialog(this.Activity, ApplicationCore.instance.lang("BirthDay_Hint"),
                        new DateTime(DateTime.Now.AddYears(-50).Year, 1, 1), (birthDay) =>
                        {
                            // 日期改變，暫時顯示，供使用者選擇過程知道現在選哪一個

                            this.Activity.RunOnUiThread(() =>
                            {
                                txtAge.Text = model.getAge(birthDay).ToString("00");
                                txtBirthDay.Text = model.getTWDate(birthDay.ToString("yyyy-MM-dd"));
                            });
                        }, (birthDay) =>
                        {
                            // 選擇生日後，儲存生日
                            model.stringValue("birthday", birthDay.ToString("yyyy-MM-dd"));
                            settings.Edit().PutString(Const_BirthDay, birthDay.ToString("yyyy-MM-dd")).Commit();
                            txtAge.Text = model.getAge(birthDay).ToString("00");
                            txtBirthDay.Text = model.getTWDate(birthDay.ToString("yyyy-MM-dd"));

                            this.RefreshButtonStatu();
                        }, () =>
                        {
                            // 取消選擇，保持舊的值
                            txtBirthDay.Text = old;
                        });
                };

                return _view;
            }
        }

        /// <summary>
        /// 選擇身高的 Fragment
        /// </summary>
        public class SetHeightFragment : SetProfileFragment
        {
            private View _view { get; set; }
            private TextView txtHeight { get; set; }
            private TextView lblsetProfileHeight { get; set; }
            private TextView lblCentimeter { get; set; }

            /// <summary>
            /// 建立 fragment
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileHeight_fragment, container, false);
                var settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);
                lblsetProfileHeight = _view.FindViewById<TextView>(Resource.Id.lblsetProfileHeight);
                txtHeight = _view.FindViewById<TextView>(Resource.Id.txtHeight);
                lblCentimeter = _view.FindViewById<TextView>(Resource.Id.lblCentimeter);
                lblCentimeter.Text = ApplicationCore.instance.lang("Centimeter");

                // 設定標題文字
                lblsetProfileHeight.Text = ApplicationCore.instance.lang("Which_Height");
                txtHeight.Hint = ApplicationCore.instance.lang("PleaseFillHeight");

                // Two wheels: whole centimetres from 80 to 220 and one decimal digit. Start
                // positions 90 and 0 show "170" and ".0".
                List<Dictionary<String, String>> lstResource = new List<Dictionary<String, String>>();
                lstResource.Add(this.getNumberDictionary(string.Empty, 80, 220));
                lstResource.Add(this.getNumberDictionary(".{0}", 0, 9));

                List<int> lstPickerIndex = new List<int> { 90, 0 };
                // There is one target, so the picker appends the decimal to the whole number in
                // the same view.
                List<TextView> lstTxtTarget = new List<TextView>() { this.txtHeight };

                // 若以設定身高，直接填入
                if (ApplicationCore.instance.CurrentUser != null)
                {
                    // The account height is used only when the model has none. Text is set here
                    // before the AfterTextChanged handler is attached, so the value is saved
                    // explicitly.
                    if (!string.IsNullOrEmpty(ApplicationCore.instance.CurrentUser.Profile["height"]) && string.IsNullOrEmpty(model.stringValue("height")))
                    {
                        txtHeight.Text = ApplicationCore.instance.CurrentUser.Profile["height"];
                        model.doubleValue("height", double.Parse(txtHeight.Text));
                        settings.Edit().PutFloat(Const_Height, (float)double.Parse(txtHeight.Text)).Commit();
                        this.RefreshButtonStatu();
                    }
                }

                var height = -1.0;

                // A height above -1 in the model, including one restored by getSaveStatus, is
                // shown; no handler is attached yet, so this saves nothing.
                if ((height = model.doubleValue("height")) > -1)
                {
                    txtHeight.Text = height.ToString();
                }

                txtHeight.Click += delegate
                {
                    this.showPickerDialog(lstResource, ApplicationCore.instance.lang("SET_HEIGHT"), lstTxtTarget, lstPickerIndex);
                };

                // Runs whenever the picker writes the text; the value is parsed as a double and
                // stored as a float in the preferences.
                txtHeight.AfterTextChanged += (sender, e) =>
                {
                    model.doubleValue("height", double.Parse(txtHeight.Text));
                    settings.Edit().PutFloat(Const_Height, (float)double.Parse(txtHeight.Text)).Commit();
                    this.RefreshButtonStatu();
                };

                return _view;
            }

            public override void OnDestroyView()
            {
                base.OnDestroyView();

                // On leaving, the shown text is written back to the model so it survives the view
                // being rebuilt.
                if (!string.IsNullOrWhiteSpace(this.txtHeight.Text))
                {
                    model.doubleValue("height", double.Parse(this.txtHeight.Text));
                }
            }
        }

        /// <summary>
        /// 選擇體重的 Fragment
        /// </summary>
        public class SetWeightFragment : SetProfileFragment
        {
            private View _view { get; set; }
            private TextView txtWeight { get; set; }
            private TextView txtBMI { get; set; }
            private TextView lblSetProfileWeight { get; set; }
            private TextView lblBMI { get; set; }

            /// <summary>
            /// 建立 fragment
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileWeight_fragment, container, false);
                var settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);
                lblSetProfileWeight = _view.FindViewById<TextView>(Resource.Id.lblSetProfileWeight);
                lblBMI = _view.FindViewById<TextView>(Resource.Id.lblBMI);
                txtWeight = _view.FindViewById<TextView>(Resource.Id.txtWeight);
                txtBMI = _view.FindViewById<TextView>(Resource.Id.txtBMI);
                lblBMI.Text = ApplicationCore.instance.lang("BMI_Tag");

                // 設定標題文字
                lblSetProfileWeight.Text = ApplicationCore.instance.lang("Which_Weight");
                txtWeight.Hint = ApplicationCore.instance.lang("PleaseFillWeight");

                List<Dictionary<String, String>> lstResource = new List<Dictionary<String, String>>();
                // Whole kilograms from 25 to 350 plus one decimal digit; start positions 45 and 0
                // give "70" and ".0".
                lstResource.Add(this.getNumberDictionary(string.Empty, 25, 350));
                lstResource.Add(this.getNumberDictionary(".{0}", 0, 9));

                List<int> lstPickerIndex = new List<int> { 45, 0 };
                List<TextView> lstTxtTarget = new List<TextView>() { this.txtWeight };

                // 若以設定體重，直接填入
                if (ApplicationCore.instance.CurrentUser != null)
                {
                    if (!string.IsNullOrEmpty(ApplicationCore.instance.CurrentUser.Profile["weight"]) && string.IsNullOrEmpty(model.stringValue("weight")))
                    {
                        txtWeight.Text = ApplicationCore.instance.CurrentUser.Profile["weight"];

                        if (!string.IsNullOrWhiteSpace(this.txtWeight.Text))
                        {
                            model.doubleValue("weight", double.Parse(txtWeight.Text));
                            settings.Edit().PutFloat(Const_Weight, (float)double.Parse(txtWeight.Text)).Commit();
                            // BMI comes from the model for this weight and shows with one decimal
                            // plus the model's level text; for example, 22.86 shows as "22.9"
                            // followed by the level in brackets.
                            double bmiNumber = model.getBMI(double.Parse(this.txtWeight.Text));
                            txtBMI.Text = string.Format("{0:F1}" + $" ({model.getBMILevel(bmiNumber)})", bmiNumber);

                            this.RefreshButtonStatu();
                        }
                    }
                }

                // 如果已選擇體重，就顯示選擇的體重
                var weight = -1.0;

                if ((weight = model.doubleValue("weight")) > -1)
                {
                    txtWeight.Text = weight.ToString();

                    // 計算BMI
                    double BMI = model.getBMI(double.Parse(this.txtWeight.Text));
                    txtBMI.Text = string.Format("{0:F1}" + $" ({model.getBMILevel(BMI)})", BMI);
                }

                txtWeight.Click += delegate
                {
                    this.showPickerDialog(lstResource, ApplicationCore.instance.lang("SET_WEIGHT"), lstTxtTarget, lstPickerIndex);
                };

                // Blank text is ignored, so nothing is parsed until a value has been written.
                txtWeight.AfterTextChanged += (sender, e) =>
                {
                    if (!string.IsNullOrWhiteSpace(this.txtWeight.Text))
                    {
                        model.doubleValue("weight", double.Parse(this.txtWeight.Text));
                        settings.Edit().PutFloat(Const_Weight, (float)double.Parse(txtWeight.Text)).Commit();

                        // 計算BMI
                        double BMI = model.getBMI(double.Parse(this.txtWeight.Text));
                        txtBMI.Text = string.Format("{0:F1}" + $" ({model.getBMILevel(BMI)})", BMI);

                        this.RefreshButtonStatu();
                    }
                };

                return _view;
            }

            public override void OnDestroyView()
            {
                base.OnDestroyView();

                if (!string.IsNullOrWhiteSpace(this.txtWeight.Text))
                {
                    model.doubleValue("weight", double.Parse(this.txtWeight.Text));
                }
            }
        }

        /// <summary>
        /// 選擇目的的 Fragment
        /// </summary>
        public class SetPurposeFragment : SetProfileFragment, RadioGroup.IOnCheckedChangeListener
        {
            private View _view { get; set; }
            private TextView lblSetProfilePurpose { get; set; }
            private RadioGroup radioGroupPurpose { get; set; }
            private RadioButton radioButtonFollowSelf { get; set; }
            private RadioButton radioButtonFollowFamily { get; set; }
            private RadioButton radioButtonFollowBoth { get; set; }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfilePurpose_fragment, container, false);
                lblSetProfilePurpose = _view.FindViewById<TextView>(Resource.Id.lblSetProfilePurpose);
                radioGroupPurpose = _view.FindViewById<RadioGroup>(Resource.Id.radioGroupPurpose);
                radioButtonFollowSelf = _view.FindViewById<RadioButton>(Resource.Id.radioButtonFollowSelf);
                radioButtonFollowFamily = _view.FindViewById<RadioButton>(Resource.Id.radioButtonFollowFamily);
                radioButtonFollowBoth = _view.FindViewById<RadioButton>(Resource.Id.radioButtonFollowBoth);

                // 設定標題文字
                lblSetProfilePurpose.Text = ApplicationCore.instance.lang("Which_Purpose");
                radioButtonFollowSelf.Text = ApplicationCore.instance.lang("Chronic");
                radioButtonFollowFamily.Text = ApplicationCore.instance.lang("Family_Health");
                radioButtonFollowBoth.Text = ApplicationCore.instance.lang("Both");

                radioGroupPurpose.SetOnCheckedChangeListener(this);

                // Restores the radio from the model; since the listener is already attached, this
                // writes the same code to the preferences again.
                Activity.RunOnUiThread(() =>
                {
                    switch (model.Purpose)
                    {
                        case UserPurpose.Self:
                            radioButtonFollowSelf.Checked = true;
                            break;
                        case UserPurpose.Family:
                            radioButtonFollowFamily.Checked = true;
                            break;
                        case UserPurpose.Hybird:
                            radioButtonFollowBoth.Checked = true;
                            break;
                    }
                });

                return _view;
            }

            public void OnCheckedChanged(RadioGroup group, int checkedId)
            {
                var settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);

                // Codes are 1 for self, 2 for family and 3 for both, matching getSaveStatus;
                // changing purpose here changes which screen next returns.
                switch (checkedId)
                {
                    case Resource.Id.radioButtonFollowSelf:
                        model.Purpose = UserPurpose.Self;
                        settings.Edit().PutInt(Const_Purpose, 1).Commit();
                        break;
                    case Resource.Id.radioButtonFollowFamily:
                        model.Purpose = UserPurpose.Family;
                        settings.Edit().PutInt(Const_Purpose, 2).Commit();
                        break;
                    case Resource.Id.radioButtonFollowBoth:
                        model.Purpose = UserPurpose.Hybird;
                        settings.Edit().PutInt(Const_Purpose, 3).Commit();
                        break;
                }

                RefreshButtonStatu();
            }
        }

        /// <summary>
        /// 追蹤自己的 Fragment
        /// </summary>
        public class SetFollowSelfFragment : SetProfileFragment, RadioGroup.IOnCheckedChangeListener
        {
            private View _view { get; set; }
            private TextView lblSetProfileSelf { get; set; }
            private RadioGroup radioGroupFollowSelf { get; set; }
            private RadioGroup radioGroupFollowSelfWeight { get; set; }
            private RadioButton radioButtonBloodPressure { get; set; }
            private RadioButton radioButtonBloodSugar { get; set; }
            private RadioButton radioButtonWeight { get; set; }

            /// <summary>
            /// The radio group that reported the last change, used to make the two groups act as
            /// one set.
            /// </summary>
            private RadioGroup preGroup;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileSelf_fragment, container, false);
                lblSetProfileSelf = _view.FindViewById<TextView>(Resource.Id.lblSetProfileSelf);
                radioGroupFollowSelf = _view.FindViewById<RadioGroup>(Resource.Id.radioGroupFollowSelf);
                radioGroupFollowSelfWeight = _view.FindViewById<RadioGroup>(Resource.Id.radioGroupFollowSelfWeight);
                radioButtonBloodPressure = _view.FindViewById<RadioButton>(Resource.Id.radioButtonBloodPressure);
                radioButtonBloodSugar = _view.FindViewById<RadioButton>(Resource.Id.radioButtonBloodSugar);
                radioButtonWeight = _view.FindViewById<RadioButton>(Resource.Id.radioButtonWeight);

                // 設定標題文字
                lblSetProfileSelf.Text = ApplicationCore.instance.lang("Which_Chronic");
                radioButtonBloodSugar.Text = ApplicationCore.instance.lang("DIABETES");
                radioButtonBloodPressure.Text = ApplicationCore.instance.lang("HYPERTENSION");
                radioButtonWeight.Text = ApplicationCore.instance.lang("WEIGHT");

                radioGroupFollowSelf.SetOnCheckedChangeListener(this);
                // Both groups report to this same handler.
                radioGroupFollowSelfWeight.SetOnCheckedChangeListener(this);

                Activity.RunOnUiThread(() =>
                {
                    switch (model.Targetdisease)
                    {
                        // Unknown unchecks all three options, so Next stays disabled until a
                        // choice is made.
                        case UserTargetdisease.Unknown:
                            radioButtonBloodPressure.Checked = radioButtonBloodSugar.Checked = radioButtonWeight.Checked = false;
                            break;
                        case UserTargetdisease.BloodPressure:
                            radioButtonBloodPressure.Checked = true;
                            break;
                        case UserTargetdisease.BloodSugar:
                            radioButtonBloodSugar.Checked = true;
                            break;
                        case UserTargetdisease.BMI:
                            radioButtonWeight.Checked = true;
                            break;
                    }
                });

                return _view;
            }

            /// <summary>
            /// 按鈕變換後反向改變
            /// </summary>
            public void OnCheckedChanged(RadioGroup group, int checkedId)
            {
                var settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);

                // Checking in one group clears the other. ClearCheck calls back into this method
                // with id -1, which matches no case below.
                if (this.preGroup != null && this.preGroup != group)
                {
                    this.preGroup.ClearCheck();
                }

                this.preGroup = group;

                // Codes are 1 for blood pressure, 2 for blood sugar and 3 for weight, the values
                // getSaveStatus reads.
                switch (checkedId)
                {
                    case Resource.Id.radioButtonBloodPressure:
                        model.Targetdisease = UserTargetdisease.BloodPressure;
                        settings.Edit().PutInt(Const_FollowSelf, 1).Commit();
                        break;
                    case Resource.Id.radioButtonBloodSugar:
                        model.Targetdisease = UserTargetdisease.BloodSugar;
                        settings.Edit().PutInt(Const_FollowSelf, 2).Commit();
                        break;
                    case Resource.Id.radioButtonWeight:
                        model.Targetdisease = UserTargetdisease.BMI;
                        settings.Edit().PutInt(Const_FollowSelf, 3).Commit();
                        break;
                }

                RefreshButtonStatu();
            }
        }

        /// <summary>
        /// 追蹤家人的 Fragment
        /// </summary>
        public class SetFollowFamilyFragment : SetProfileFragment
        {
            private View _view { get; set; }
            private TextView lblSetProfileFamily { get; set; }
            private TextView lblSetProfileFamilyinfo { get; set; }
            private EditText txtFamilyTrackCode { get; set; }
            private TextView txtFamilyTitle { get; set; }

            private Dictionary<string, string> dicFamilyTitle;

            private List<Dictionary<String, String>> lstFamilyTitleResource;
            private List<TextView> lstFamilyTitle;
            private List<int> lstPickerValue;
            /// <summary>
            /// Set to 0 each time the view is created, and lstPickerValue is refilled from it on
            /// every tap, so the picker always opens on the first title.
            /// </summary>
            private int pickerSelectedIndex;

            /// <summary>
            /// Text placed in front of the heading when the view is created.
            /// </summary>
            public string title { get; set; }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                dicFamilyTitle = ApplicationCore.instance.FamilyTitleList;

                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileFamily_fragment, container, false);
                pickerSelectedIndex = 0;

                lblSetProfileFamily = _view.FindViewById<TextView>(Resource.Id.lblSetProfileFamily);
                lblSetProfileFamilyinfo = _view.FindViewById<TextView>(Resource.Id.lblSetProfileFamilyinfo);
                txtFamilyTrackCode = _view.FindViewById<EditText>(Resource.Id.txtFamilyTrackCode);
                txtFamilyTitle = _view.FindViewById<TextView>(Resource.Id.txtFamilyTitle);

                lstFamilyTitleResource = new List<Dictionary<String, String>>();
                // There is one dictionary, so the picker shows a single wheel of family titles.
                lstFamilyTitleResource.Add(ApplicationCore.instance.FamilyTitleList);
                lstPickerValue = new List<int>();

                lblSetProfileFamily.Text = this.title + ApplicationCore.instance.lang("WHICH_FAMILY");
                lblSetProfileFamilyinfo.Text = ApplicationCore.instance.lang("Late");
                txtFamilyTrackCode.Hint = ApplicationCore.instance.lang("FamilyTrackCode");
                txtFamilyTitle.Hint = ApplicationCore.instance.lang("FamilyTitle");

                List<TextView> lstTxtTarget = new List<TextView>() { this.txtFamilyTitle };
                txtFamilyTitle.Click += (sender, e) =>
                {
                    lstPickerValue.Clear();
                    lstPickerValue.Add(pickerSelectedIndex);

                    this.showPickerDialog(lstFamilyTitleResource, ApplicationCore.instance.lang("CHOOSE_TITLE"),
                       lstTxtTarget, lstPickerValue);
                };

                return _view;
            }

            /// <summary>
            /// 送出家庭成員名稱
            /// </summary>
            public override void Complete(AppResultHandler handler)
            {
                base.Complete(handler);

                // A relation is sent when either the tracking code or the title is filled in; with
                // both blank the step counts as done at once.
                if (!string.IsNullOrWhiteSpace(txtFamilyTrackCode.Text) || !string.IsNullOrWhiteSpace(txtFamilyTitle.Text))
                {
                    // handler.Success is called only after addRelation succeeds. On failure the
                    // error is shown and the handler is never called, so the activity does not
                    // save the profile.
                    model.addRelation(txtFamilyTrackCode.Text, txtFamilyTitle.Text, new AppResultHandler()
                    {
                        Fail = (ex) =>
                        {
                            ((SetProfileActivity)Activity).showErrorMessage(ex.Message.ToString());
                        },
                        Success = (result) =>
                        {
                            handler.Success(string.Empty);
                        }
                    });

                    return;
                }

                handler.Success(string.Empty);
            }
        }

        /// <summary>
        /// 設定血糖的 Fragment
        /// </summary>
        public class SetBloodSugarFragment : SetProfileFragment, CompoundButton.IOnCheckedChangeListener
        {
            private View _view { get; set; }
            private TextView lblSetProfileBloodSugar { get; set; }
            private TextView txtBloodSugar { get; set; }
            private CheckBox btnDoNotKnow { get; set; }

            private List<Dictionary<String, String>> lstResource;
            private ISharedPreferences settings;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileBloodSugar_fragment, container, false);
                settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);
                lblSetProfileBloodSugar = _view.FindViewById<TextView>(Resource.Id.lblSetProfileBloodSugar);
                txtBloodSugar = _view.FindViewById<TextView>(Resource.Id.txtBloodSugar);
                btnDoNotKnow = _view.FindViewById<CheckBox>(Resource.Id.btnDoNotKnow);

                // 設定標題文字
                lblSetProfileBloodSugar.Text = ApplicationCore.instance.lang("BloodSugar_Value");
                txtBloodSugar.Hint = ApplicationCore.instance.lang("GlycatedHemoglobin");
                btnDoNotKnow.Text = ApplicationCore.instance.lang("DoNotKnow");

                lstResource = new List<Dictionary<String, String>>();
                // A1c wheels run from 1 to 18 plus one decimal digit; start positions 7 and 0 show
                // "8" and ".0".
                lstResource.Add(this.getNumberDictionary(string.Empty, 1, 18));
                lstResource.Add(this.getNumberDictionary(".{0}", 0, 9));

                List<int> lstPickerIndex = new List<int> { 7, 0 };
                List<TextView> lstTxtTarget = new List<TextView>() { this.txtBloodSugar };

                txtBloodSugar.Click += (sender, e) =>
                {
                    this.showPickerDialog(lstResource, ApplicationCore.instance.lang("INPUT_BLOOD_SUGAR"), lstTxtTarget, lstPickerIndex);
                };

                // Blank text clears the model only while don't-know is unchecked, because checking
                // that box empties the text and must leave "N" in place.
                txtBloodSugar.AfterTextChanged += (sender, e) =>
                {
                    if (!string.IsNullOrWhiteSpace(txtBloodSugar.Text))
                    {
                        this.model.stringValue("a1c", txtBloodSugar.Text);
                        settings.Edit().PutString(Const_BloodSugar, txtBloodSugar.Text).Commit();
                        this.RefreshButtonStatu();
                    }
                    else
                    {
                        if (!this.btnDoNotKnow.Checked)
                        {
                            this.model.stringValue("a1c", string.Empty);
                            this.RefreshButtonStatu();
                        }
                    }
                };

                btnDoNotKnow.SetOnCheckedChangeListener(this);

                // Restores the screen: "N" checks the box, and any other value refills the text.
                // The listener and handler are attached first, so both paths write the preferences
                // again.
                var A1c = model.stringValue("a1c");

                if (A1c != string.Empty)
                {
                    if (A1c == "N")
                    {
                        btnDoNotKnow.Checked = true;
                    }
                    else
                    {
                        txtBloodSugar.Text = A1c;
                    }
                }

                return _view;
            }

            /// <summary>
            /// 改變按鈕狀態
            /// </summary>
            /// <param name="buttonView">Button view.</param>
            /// <param name="isChecked">If set to <c>true</c> is checked.</param>
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                // Checking disables the text, sets A1c to "N" and saves it. Unchecking clears only
                // the model value and leaves the saved "N" in the preferences.
                this.txtBloodSugar.Enabled = !isChecked;

                if (btnDoNotKnow.Checked)
                {
                    this.model.stringValue("a1c", "N");
                    settings.Edit().PutString(Const_BloodSugar, "N").Commit();
                }
                else
                {
                    this.model.stringValue("a1c", string.Empty);
                }

                // The model already holds "N" when the text is cleared, so the AfterTextChanged
                // that the clear fires sees the box checked and keeps "N".
                if (!this.txtBloodSugar.Enabled)
                {
                    this.txtBloodSugar.Text = string.Empty;
                }

                this.RefreshButtonStatu();
            }

            public override void OnDestroyView()
            {
                base.OnDestroyView();

                // On leaving, the model gets "N" or the number parsed from the text.
                if (this.btnDoNotKnow.Checked)
                {
                    model.stringValue("a1c", "N");
                }
                else if (!string.IsNullOrWhiteSpace(this.txtBloodSugar.Text))
                {
                    model.doubleValue("a1c", double.Parse(this.txtBloodSugar.Text));
                }
            }
        }

        /// <summary>
        /// 設定血壓的 Fragment
        /// </summary>
        public class SetBloodPressureFragment : SetProfileFragment, CompoundButton.IOnCheckedChangeListener
        {
            private View _view { get; set; }
            private TextView lblSetProfileBloodPressure { get; set; }
            private TextView txtBloodPressureSys { get; set; }
            private TextView txtBloodPressureDia { get; set; }
            private CheckBox btnDoNotKnow { get; set; }

            private ISharedPreferences settings;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // 找到 Controller
                _view = inflater.Inflate(Resource.Layout.setProfileBloodPressure_fragment, container, false);
                settings = this.Activity.GetSharedPreferences("GalraTro", FileCreationMode.Private);
                lblSetProfileBloodPressure = _view.FindViewById<TextView>(Resource.Id.lblSetProfileBloodPressure);
                txtBloodPressureSys = _view.FindViewById<TextView>(Resource.Id.txtBloodPressureSys);
                txtBloodPressureDia = _view.FindViewById<TextView>(Resource.Id.txtBloodPressureDia);
                btnDoNotKnow = _view.FindViewById<CheckBox>(Resource.Id.btnDoNotKnow);

                List<Dictionary<String, String>> lstResource = new List<Dictionary<String, String>>();
                // Systolic wheel from 40 to 230 and diastolic from " / 30" to " / 210"; start
                // positions 100 and 60 show "140" and " / 90". There are two targets, so each
                // wheel fills its own view.
                lstResource.Add(this.getNumberDictionary(string.Empty, 40, 230));
                lstResource.Add(this.getNumberDictionary(" / {0}", 30, 210));

                List<int> lstPickerIndex = new List<int> { 100, 60 };
                List<TextView> lstTxtTarget = new List<TextView>() { this.txtBloodPressureSys, this.txtBloodPressureDia };

                txtBloodPressureSys.Click += (sender, e) =>
                {
                    this.showPickerDialog(lstResource, ApplicationCore.instance.lang("INPUT_BLOOD_PRESURE"), lstTxtTarget, lstPickerIndex);
                };
                txtBloodPressureDia.Click += (sender, e) =>
                {
                    this.showPickerDialog(lstResource, ApplicationCore.instance.lang("INPUT_BLOOD_PRESURE"), lstTxtTarget, lstPickerIndex);
                };

                // 設定標題文字
                lblSetProfileBloodPressure.Text = ApplicationCore.instance.lang("BloodPressure_Value");
                // Until a value is picked, both views show label text. These assignments come
                // before the handlers are attached, so they save nothing.
                txtBloodPressureDia.Text = " / " + ApplicationCore.instance.lang("DiaText");
                txtBloodPressureSys.Text = ApplicationCore.instance.lang("SysText");
                btnDoNotKnow.Text = ApplicationCore.instance.lang("DoNotKnow");
                btnDoNotKnow.SetOnCheckedChangeListener(this);

                // Skipped while don't-know is checked, so putting the label text back in
                // OnCheckedChanged does not overwrite "N".
                txtBloodPressureSys.AfterTextChanged += (sender, e) =>
                {
                    if (!this.btnDoNotKnow.Checked)
                    {
                        if (!string.IsNullOrWhiteSpace(txtBloodPressureSys.Text))
                        {
                            // The systolic text is saved as it is; the diastolic text below keeps
                            // its " / " prefix in the preferences, and getSaveStatus strips it.
                            this.model.doubleValue("sys", double.Parse(txtBloodPressureSys.Text));
                            settings.Edit().PutString(Const_BloodPressure_SYS, txtBloodPressureSys.Text).Commit();
                            this.RefreshButtonStatu();
                        }
                        else
                        {
                            this.model.stringValue("sys", string.Empty);
                            this.RefreshButtonStatu();
                        }
                    }
                };

                txtBloodPressureDia.AfterTextChanged += (sender, e) =>
                {
                    if (!this.btnDoNotKnow.Checked)
                    {
                        if (!string.IsNullOrWhiteSpace(txtBloodPressureDia.Text))
                        {
                            // The " / " prefix is removed before parsing, so " / 90" gives 90.
                            this.model.doubleValue("dia", double.Parse(this.txtBloodPressureDia.Text.Replace(" / ", string.Empty)));
                            settings.Edit().PutString(Const_BloodPressure_DIA, txtBloodPressureDia.Text).Commit();
                            this.RefreshButtonStatu();
                        }
                        else
                        {
                            this.model.stringValue("dia", string.Empty);
                            this.RefreshButtonStatu();
                        }
                    }
                };

                // The diastolic value decides the restore: "N" checks the box, and anything else
                // refills both views, which fires the handlers above and saves them again.
                var dia = model.stringValue("dia");
                var sys = model.stringValue("sys");

                if (dia != string.Empty)
                {
                    if (dia == "N")
                    {
                        btnDoNotKnow.Checked = true;
                    }
                    else
                    {
                        txtBloodPressureDia.Text = dia;
                        txtBloodPressureSys.Text = sys;
                    }
                }

                return _view;
            }

            /// <summary>
            /// 改變按鈕狀態
            /// </summary>
            /// <param name="buttonView">Button view.</param>
            /// <param name="isChecked">If set to <c>true</c> is checked.</param>
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                // Both views are disabled while the box is checked.
                txtBloodPressureSys.Enabled = txtBloodPressureDia.Enabled = !isChecked;

                // When checked, both values become "N" in the model and the preferences, and the
                // views go back to their label text. When unchecked, only the model is cleared, so
                // Next stays disabled until new values are picked.
                if (isChecked)
                {
                    this.model.stringValue("sys", "N");
                    this.model.stringValue("dia", "N");
                    settings.Edit().PutString(Const_BloodPressure_SYS, "N").Commit();
                    settings.Edit().PutString(Const_BloodPressure_DIA, "N").Commit();
                    this.RefreshButtonStatu();
                    this.txtBloodPressureDia.Text = " / " + ApplicationCore.instance.lang("DiaText");
                    this.txtBloodPressureSys.Text = ApplicationCore.instance.lang("SysText");
                }
                else
                {
                    this.model.stringValue("sys", string.Empty);
                    this.model.stringValue("dia", string.Empty);
                    this.RefreshButtonStatu();
                }
            }

            public override void OnDestroyView()
            {
                base.OnDestroyView();

                if (this.btnDoNotKnow.Checked)
                {
                    model.stringValue("sys", "N");
                    model.stringValue("dia", "N");
                    return;
                }

                // Values are parsed only when both views hold real picks and not the label text;
                // otherwise the model keeps what the handlers last wrote.
                if (!string.IsNullOrWhiteSpace(this.txtBloodPressureSys.Text) &&
                    !string.IsNullOrWhiteSpace(this.txtBloodPressureDia.Text) &&
                    this.txtBloodPressureSys.Text != ApplicationCore.instance.lang("SysText") &&
                    this.txtBloodPressureDia.Text != " / " + ApplicationCore.instance.lang("DiaText"))
                {
                    model.doubleValue("sys", double.Parse(this.txtBloodPressureSys.Text));
                    model.doubleValue("dia", double.Parse(this.txtBloodPressureDia.Text.Replace(" / ", string.Empty)));
                }
            }
        }
    }
}
