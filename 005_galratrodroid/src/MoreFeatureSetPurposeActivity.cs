/*
 * Runs a step-by-step wizard that records what the user wants to track: their own condition, a
 * family member, or both. It also records the matching blood sugar or blood pressure value and a
 * family relation. The activity builds one instance of each page at startup and keeps them in a
 * dictionary. Each page reads the shared view model and that dictionary from the activity when it
 * attaches. Each page's next property picks the following page from the model's Purpose and
 * Targetdisease and links itself as that page's pre. The Next and Pre buttons move currFragment
 * along this chain and swap pages, while pages call back refreshButtonStatus so the buttons follow
 * the current input. At FINISH the family page's relation is added first, then setProfile saves
 * through the model and returns the chosen purpose to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using galratro.application;
using Android.Runtime;
using Android.Views;
using galratro.domain;

namespace galratro.droid
{
    /// <summary>
    /// Hosts the wizard pages and exposes its model and page dictionary to them through
    /// ISupportSetPurposeViewModel. Through ISupportSetProfileFragment it also lets pages ask for a
    /// button refresh.
    /// </summary>
    [Activity(Label = "MoreFeatureSetPurposeActivity")]
    public class MoreFeatureSetPurposeActivity : ActivityBase, ISupportSetPurposeViewModel, ISupportSetProfileFragment
    {
        /// <summary>
        /// Keys of fragmentList, one per wizard page; the numeric values are not used anywhere in
        /// this code, only the members as dictionary keys.
        /// </summary>
        public enum FragmentType
        {
            Purpose = 0,
            FollowSelf = 1,
            BloodSugar = 2,
            BloodPressure = 3,
            FollowFamily = 4
        }

        /// <summary>
        /// Created in OnCreate before any page attaches. Every page shares this one instance, so a
        /// value set on one page is seen by the routing and button checks for all others.
        /// </summary>
        public MoreFeaturesProfileTargetDiseaseViewModel model { get; set; }

        /// <summary>
        /// Exposes the model as object through the interface; SetProfileFragment.OnAttach casts it
        /// back to MoreFeaturesProfileTargetDiseaseViewModel.
        /// </summary>
        object ISupportSetPurposeViewModel.model
        {
            get
            {
                return model;
            }
        }

        /// <summary>
        /// Exposes the page dictionary as object; OnAttach casts it back to
        /// Dictionary&lt;FragmentType, SetProfileFragment&gt; so each page's next getter can look
        /// up its successor.
        /// </summary>
        object ISupportSetPurposeViewModel.fragmentList
        {
            get
            {
                return fragmentList;
            }
        }

        /// <summary>
        /// Holds one instance per page for the life of the activity. Going back and forth reuses
        /// the same objects, so a page's fields and its _pre link survive navigation.
        /// </summary>
        Dictionary<FragmentType, SetProfileFragment> fragmentList { get; set; }
        /// <summary>
        /// The page currently shown. Button handlers and OnBackPressed move it before the fragment
        /// transaction, so the refreshes fired by attach and detach judge the page being shown.
        /// </summary>
        SetProfileFragment currFragment { get; set; }
        Button btnPre { get; set; }
        Button btnNext { get; set; }
        TextView lblsetProfileStep { get; set; }
        TextView lblsetProfileSelfInfo { get; set; }

        /// <summary>
        /// initFragment must run before initUI, because initUI ends with setInitFragment, which
        /// shows currFragment. The model must exist before that transaction, since the attaching
        /// page reads it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            model = new MoreFeaturesProfileTargetDiseaseViewModel(ApplicationCore.instance);

            initFragment();
            initUI();
        }

        /// <summary>
        /// SetContentView must come before the FindViewById calls. Both buttons share one handler,
        /// which tells them apart by view id.
        /// </summary>
        void initUI()
        {
            SetContentView(Resource.Layout.layout_setProfile);

            //設定字串
            lblsetProfileStep = FindViewById<TextView>(Resource.Id.lblsetProfileStep);
            lblsetProfileSelfInfo = FindViewById<TextView>(Resource.Id.lblsetProfileSelfInfo);

            btnPre = FindViewById<Button>(Resource.Id.btnPre);
            btnNext = FindViewById<Button>(Resource.Id.btnNext);

            btnPre.Text = ApplicationCore.instance.lang("PreQues");
            btnNext.Text = ApplicationCore.instance.lang("NextQues");

            btnPre.Click += ChangeFragmentEventHandler;
            btnNext.Click += ChangeFragmentEventHandler;
            //默認按鈕可無條件使用push下一步頁面
            btnPre.Visibility = ViewStates.Visible;
            btnNext.Visibility = ViewStates.Visible;

            // Shows the first page without adding it to the back stack, so Back from it leaves the
            // activity.
            setInitFragment();
        }

        /// <summary>
        /// Next either advances or finishes, and chooses by comparing its own label with the
        /// localized FINISH text set in setButtonStatus. Pre walks the pre links back.
        /// </summary>
        void ChangeFragmentEventHandler(object sender, EventArgs e)
        {
            switch (((Button)sender).Id)
            {
                //按下下一頁
                case Resource.Id.btnNext:
                    // Reading currFragment.next recomputes the route from the current model and
                    // stores the old page as the new page's pre, so Pre can later return along the
                    // same path.
                    if (btnNext.Text != ApplicationCore.instance.lang("FINISH"))
                    {
                        currFragment = currFragment.next;
                        setNextFragment();
                    }
                    else
                    {
                        //最後完成
                        if (currFragment is galratro.droid.MoreFeatureSetPurposeActivity.SetFollowFamilyFragment)
                        {
                            // Only the family page has work to do before saving. setProfile runs
                            // only after its Complete reports success, and a failure is shown on
                            // the UI thread without saving.
                            currFragment.Complete(new AppResultHandler()
                            {
                                Success = (object result) =>
                                {
                                    setProfile();
                                },
                                Fail = (ex) =>
                                {
                                    RunOnUiThread(new Action(() =>
                                    {
                                        showMessage(String.Empty, ex.Message);
                                    }));
                                }
                            });
                        }
                        else
                        {
                            // On the last pages of the self-only routes (blood sugar, blood
                            // pressure or weight) there is nothing left to submit, so the profile
                            // is saved directly.
                            setProfile();
                        }

                    }
                    break;

                //按下前一頁
                case Resource.Id.btnPre:

                    // Leaving a page that may have shown FINISH; the label is reset here, and
                    // setButtonStatus runs again when pages detach and attach.
                    btnNext.Text = ApplicationCore.instance.lang("NextQues");

                    // pre is null only on the first page, or on a page never reached through next;
                    // in that case setPreFragment closes the activity.
                    currFragment = currFragment.pre;

                    setPreFragment();
                    break;
            }
        }



        /// <summary>
        /// Replaces the container content, tagged with the page's type name, and commits without a
        /// back stack entry.
        /// </summary>
        void setInitFragment()
        {
            FragmentManager.BeginTransaction()
                           .Replace(Resource.Id.fragmentviewer, currFragment, currFragment.GetType().ToString())
                           .Commit();
        }

        /// <summary>
        /// Adds the transaction to the back stack so the system Back key can pop it; OnBackPressed
        /// moves currFragment in step with that pop.
        /// </summary>
        void setNextFragment()
        {
            FragmentManager.BeginTransaction()
                           .Replace(Resource.Id.fragmentviewer, currFragment, currFragment.GetType().ToString())
                           .AddToBackStack(null)
                           .Commit();
        }

        /// <summary>
        /// Pops the latest back stack entry and then shows the pre page again with a plain replace.
        /// When currFragment is null the activity finishes, which gives the first page's Back
        /// button its meaning.
        /// </summary>
        void setPreFragment()
        {
            if (currFragment != null)
            {
                FragmentManager.PopBackStack();
                FragmentManager.BeginTransaction()
                               .Replace(Resource.Id.fragmentviewer, currFragment, currFragment.GetType().ToString())
                               .Commit();
            }
            else
            {
                this.Finish();
            }
        }

        /// <summary>
        /// Saves the collected profile through the model. On success it returns Result.Ok with the
        /// purpose as an int extra under "purpose", the same key SetPurposeFragment reads from its
        /// own intent. On failure it shows the exception text and stays on the page.
        /// </summary>
        void setProfile()
        {
            model.setProfile(new AppResultHandler()
                      {
                          Success = (object result) =>
                          {
                              var intent = new Intent(this, typeof(MoreFeatureProfileActivity));
                              intent.PutExtra("purpose", (int)model.Purpose);
                              SetResult(Result.Ok,intent);
                              this.Finish();
                          },
                          Fail = (ex) =>
                          {
                              showErrorMessage(ex.ToString());
                          }
                      });
        }

        /// <summary>
        /// Public entry for pages, reached through ISupportSetProfileFragment from OnAttach,
        /// OnDetach and each page's input handlers.
        /// </summary>
        public void refreshButtonStatus()
        {
            setButtonStatus();
        }

        /// <summary>
        /// Recomputes both buttons from scratch on every call, so a stale FINISH label or disabled
        /// state never carries over from another page. For example, on the follow-self page with
        /// Purpose Self and Targetdisease BMI, next is null and the label becomes FINISH. With
        /// Hybird, next is the family page, so the middle-page branch enables Next.
        /// </summary>
        void setButtonStatus()
        {
            // currFragment becomes null after Back on the first page; then only the value checks
            // below run, and their type tests are false for null, so nothing changes.
            if (currFragment != null)
            {
                btnPre.Text = ApplicationCore.instance.lang("PreQues");
                btnNext.Enabled = true;
                btnNext.Text = ApplicationCore.instance.lang("NextQues");
                // Only the first page has no pre, so its back button reads "Back" and leaves the
                // wizard; its Next waits for a purpose that leads to another page.
                if (currFragment.pre == null)
                {
                    btnPre.Text = ApplicationCore.instance.lang("Back");
                    btnNext.Enabled = currFragment.next != null;
                }
                else
                {
                    // A page with a pre but no next is the end of its route; the label becomes
                    // FINISH only where the route really ends, otherwise Next stays disabled.
                    if (currFragment.next == null)
                    {
                        if (currFragment is  galratro.droid.MoreFeatureSetPurposeActivity.SetFollowFamilyFragment)
                        {
                            //SetFollowFamily最後一頁 , 完成
                            btnPre.Visibility = ViewStates.Visible;
                            btnNext.Text = ApplicationCore.instance.lang("FINISH");
                        }
                        else if (currFragment is galratro.droid.MoreFeatureSetPurposeActivity.SetBloodPressureFragment || currFragment is galratro.droid.MoreFeatureSetPurposeActivity.SetBloodSugarFragment)
                        {
                            //如果是 只有追蹤自己的慢性疾病 , 最後一頁 , 完成
                            if (model.Purpose == galratro.domain.UserPurpose.Self)
                            {
                                btnNext.Text = ApplicationCore.instance.lang("FINISH");
                            }
                        }
                        else if (currFragment is MoreFeatureSetPurposeActivity.SetFollowSelfFragment)
                        {
                            //如果是 只有追蹤體重的慢性疾病 的話, 最後一頁 , 完成
                            if(model.Targetdisease == galratro.domain.UserTargetdisease.BMI && model.Purpose == galratro.domain.UserPurpose.Self)
                            {
                                btnNext.Text = ApplicationCore.instance.lang("FINISH");
                            }
                            else
                            {
                                // No condition chosen yet: nothing to advance to.
                                btnNext.Enabled = false;
                            }
                        }
                        else
                        {
                            // Any other page type with no next has nothing to advance to.
                            btnNext.Enabled = false;
                        }
                    }
                    else
                    {
                        //中間的Fragment
                        btnPre.Visibility = ViewStates.Visible;
                        // Pages with both a pre and a next, for example follow-self with blood
                        // pressure chosen, keep both buttons shown and Next enabled.
                        btnNext.Visibility = ViewStates.Visible;
                        btnNext.Enabled = true;
                    }
                }
            }

            //檢驗輸入值沒有資料時,下一步鈕不能按
            if (currFragment is galratro.droid.MoreFeatureSetPurposeActivity.SetBloodSugarFragment)
            {
                btnNext.Enabled = !(model.stringValue("a1c") == string.Empty);
            }
            // Both readings are needed: sys "120" with dia empty keeps Next disabled until the
            // second column is picked.
            if (currFragment is galratro.droid.MoreFeatureSetPurposeActivity.SetBloodPressureFragment)
            {
                btnNext.Enabled = (model.stringValue("sys") != string.Empty && model.stringValue("dia") != string.Empty);
            }
        }

        //5.1.5,返回鍵會返到上一頁
        public override void OnBackPressed()
        {
            // Moves currFragment back first, so the detach and attach refreshes caused by the base
            // pop see the earlier page. On the first page this leaves currFragment null, and the
            // base call finishes the activity because the back stack is empty.
            currFragment = currFragment.pre;

            base.OnBackPressed();
        }

        /// <summary>
        /// Creates the five pages once; each key is added once, so Add cannot hit a duplicate. The
        /// route always starts at the purpose page.
        /// </summary>
        void initFragment()
        {
            fragmentList = new Dictionary<FragmentType, SetProfileFragment>();

            fragmentList.Add(FragmentType.Purpose, new SetPurposeFragment());
            fragmentList.Add(FragmentType.FollowSelf, new SetFollowSelfFragment());
            fragmentList.Add(FragmentType.BloodSugar, new SetBloodSugarFragment());
            fragmentList.Add(FragmentType.BloodPressure, new SetBloodPressureFragment());
            fragmentList.Add(FragmentType.FollowFamily, new SetFollowFamilyFragment());

            currFragment = fragmentList[FragmentType.Purpose];
        }

        #region Fragment Definition
        /// <summary>
        /// Base for every wizard page. It gets the shared model and page dictionary on attach,
        /// computes the next page from the model, and offers the number-picker helpers used by the
        /// value pages.
        /// </summary>
        public abstract class SetProfileFragment : Fragment
        {
            #region Model and List

            /// <summary>
            /// Filled in OnAttach; the next getter reads both this and fragmentList, so it works
            /// only on a page that has been attached at least once.
            /// </summary>
            public MoreFeaturesProfileTargetDiseaseViewModel model { get; set; }
            Dictionary<FragmentType, SetProfileFragment> fragmentList { get; set; }

            /// <summary>
            /// _pre is written only by another page's next getter; _next is recomputed on every
            /// read and is not a cached route.
            /// </summary>
            SetProfileFragment _pre = null;
            SetProfileFragment _next = null;

            public SetProfileFragment pre
            {
                get
                { 
                    //不須設定_pre，pre屬性已經在_next屬性作處理
                    return _pre; 
                }
            }

            /// <summary>
            /// Does nothing while the page has no host activity, or when the host does not
            /// implement the refresh interface.
            /// </summary>
            protected void RefreshButtonStatu() 
            {
                if (this.Activity is ISupportSetProfileFragment)
                {
                    ((ISupportSetProfileFragment)this.Activity).refreshButtonStatus();
                }
            }

            /// <summary>
            /// The routing table. Purpose Self or Hybird goes to follow-self, and Family goes
            /// straight to the family page. Follow-self goes to the blood pressure or blood sugar
            /// page, and with BMI to the family page only for Hybird. The value pages go to the
            /// family page only for Hybird. The family page has no branch, so its next is always
            /// null. Reading this property also sets the target's pre, so setButtonStatus re-links
            /// pages each time it runs.
            /// </summary>
            public SetProfileFragment next
            {
                get
                {
                    _next = null;
                    if (this is SetPurposeFragment)
                    {
                        switch (model.Purpose)
                        {
                            case UserPurpose.Self:
                            case UserPurpose.Hybird:
                                //如果是只有追蹤自己的慢性疾病 或 同時追蹤自己與家人時 , 執行
                                _next = fragmentList[FragmentType.FollowSelf];
                                break;
                            case UserPurpose.Family:
                                //只追蹤家人
                                _next = fragmentList[FragmentType.FollowFamily];
                                break;
                            // Any other Purpose value gives no next page, which keeps Next
                            // disabled on the first page.
                            default:
                                break;
                        }
                    }
                    else if (this is SetFollowSelfFragment)
                    {
                        // Unknown, or BMI without Hybird, falls through with no next;
                        // setButtonStatus then either shows FINISH or disables Next.
                        switch (model.Targetdisease)
                        {
                            case UserTargetdisease.BloodPressure:
                                _next = fragmentList[FragmentType.BloodPressure];
                                break;
                            case UserTargetdisease.BloodSugar:
                                _next = fragmentList[FragmentType.BloodSugar];
                                break;
                            case UserTargetdisease.BMI:
                                {
                                    if (model.Purpose == UserPurpose.Hybird)
                                    {
                                        _next = fragmentList[FragmentType.FollowFamily];
                                    }
                                }
                                break;
                        }
                    }
                    else if (this is SetBloodPressureFragment)
                    {
                        // Self has no case here, so for Self and Family this page has no next and
                        // ends the route.
                        switch (model.Purpose)
                        {
                            case UserPurpose.Family:
                                //只追蹤家人
                                break;
                            case UserPurpose.Hybird:
                                //追蹤雙方
                                _next = fragmentList[FragmentType.FollowFamily];
                                break;
                        }
                    }
                    else if (this is SetBloodSugarFragment)
                    {
                        switch (model.Purpose)
                        {
                            case UserPurpose.Family:
                                //只追蹤家人，這一頁不需解決
                                break;
                            case UserPurpose.Hybird:
                                //雙方追踪
                                _next = fragmentList[FragmentType.FollowFamily];
                                break;
                        }
                    }

                    //紀錄上一個的Fragment至pre
                    if (_next != null)
                    {
                        _next._pre = this;
                    }

                    return _next;
                }
            }

            #endregion

            /// <summary>
            /// Pulls the shared model and page list from the host before any view is built, then
            /// refreshes the buttons so they match the page being attached.
            /// </summary>
            public override void OnAttach(Activity activity)
            {
                base.OnAttach(activity);
                if (activity is ISupportSetPurposeViewModel)
                {
                    model = (MoreFeaturesProfileTargetDiseaseViewModel)((ISupportSetPurposeViewModel)activity).model;
                    fragmentList = (Dictionary<FragmentType, SetProfileFragment>)((ISupportSetPurposeViewModel)activity).fragmentList;
                }
                if (activity is ISupportSetProfileFragment)
                {
                    ((ISupportSetProfileFragment)activity).refreshButtonStatus();
                }
            }

            /// <summary>
            /// Refreshes the host's buttons when this page leaves the activity.
            /// </summary>
            public override void OnDetach()
            {
                base.OnDetach();

                if (this.Activity is ISupportSetProfileFragment)
                {
                    ((ISupportSetProfileFragment)this.Activity).refreshButtonStatus();
                }
            }

            /// <summary>
            /// Does nothing and never calls the handler; only SetFollowFamilyFragment overrides it,
            /// and the activity calls Complete only on that page.
            /// </summary>
            public virtual void Complete(AppResultHandler handler)
            {
            }

            /// <summary>
            /// Shows a bottom-anchored dialog with one or two NumberPicker columns, one per
            /// dictionary in lstResource. Dictionary values are the displayed strings, and a
            /// picker's Value is a position in them. intIndex gives each column's start position,
            /// and OK writes the chosen position back so the next opening starts there. Either list
            /// being empty returns without showing anything.
            /// </summary>
            public void showPickerDialog(List<Dictionary<String, String>> lstResource, String title, List<TextView> lstTarget, List<int> intIndex)
            {
                if (lstResource.Count == 0 || intIndex.Count == 0) { return; }

                // Two columns are used only when exactly two dictionaries are given; the second
                // picker stays in its layout state otherwise.
                var isUseDoublePicker = (lstResource.Count == 2) ? true : false;

                // Uses the CustomDialog style and docks the window at the bottom, at full width,
                // 50 pixels up from the edge.
                var dialog = new AlertDialog.Builder(Activity.Window.Context, Resource.Style.CustomDialog).Create();
                var layParam = dialog.Window.Attributes;
                layParam.Gravity = GravityFlags.Bottom;
                layParam.Width = ViewGroup.LayoutParams.MatchParent;
                layParam.Height = ViewGroup.LayoutParams.WrapContent;
                layParam.X = 0;
                layParam.Y = 50;

                var view = Activity.LayoutInflater.Inflate(Resource.Layout.layout_picker_dialog, null, false);

                var titleTxt = view.FindViewById<TextView>(Resource.Id.title);

                var pickerLeft = view.FindViewById<NumberPicker>(Resource.Id.pickerLeft);
                var pickerRight = view.FindViewById<NumberPicker>(Resource.Id.pickerRight);

                titleTxt.Text = title;

                pickerLeft.MinValue = 0;
                // The range is 0 to Count-1, so the picker value always indexes a dictionary
                // entry; for 18 entries that is 0 to 17.
                pickerLeft.MaxValue = lstResource[0].Count - 1;
                // The start index has to lie within that range.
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

                var okBtn = view.FindViewById<Button>(Resource.Id.btnOk);
                var cancelBtn = view.FindViewById<Button>(Resource.Id.btnCancel);

                okBtn.Text = ApplicationCore.instance.lang("OK");
                okBtn.Click += (object sender, EventArgs e) =>
                             {
                                 // With one target TextView the second column is appended to the
                                 // first, as in "6" plus ".5" giving "6.5". With two targets each
                                 // column fills its own view, as in "140" and " / 90".
                                 lstTarget[0].Text = lstResource[0].Values.ToArray()[pickerLeft.Value];
                                 intIndex[0] = pickerLeft.Value;
                                 if (isUseDoublePicker)
                                 {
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
                                 // Closes the dialog only after the text and the stored indexes
                                 // are updated.
                                 dialog.Cancel();
                             };

                cancelBtn.Text = ApplicationCore.instance.lang("CANCEL");
                cancelBtn.Click += (object sender, EventArgs e) =>
                                 {
                                     dialog.Cancel();
                                 };

                dialog.SetView(view);
                dialog.Show();
            }

            /// <summary>
            /// Builds picker entries whose key and displayed value are the same formatted string,
            /// for min to max inclusive; min &gt; max gives an empty dictionary. Example: format
            /// ".{0}" with 0 to 9 gives ".0" to ".9", and an empty format becomes "{0}", so 1 to 18
            /// gives "1" to "18".
            /// </summary>
            public Dictionary<String, String> getNumberDictionary(string format, int min, int max)
            {
                if (min > max)
                {
                    return new Dictionary<string, string>();
                }

                var pickerDic = new Dictionary<String, String>();
                format = (string.IsNullOrEmpty(format)) ? "{0}" : format;

                for (var i = min; i <= max; i++)
                {
                    // The number goes in as a string, so the format can only add text around it
                    // and cannot apply numeric formatting.
                    pickerDic.Add(String.Format(format, i.ToString()), String.Format(format, i.ToString()));
                }

                return pickerDic;
            }
        }

        /// <summary>
        /// First page; the radio choice sets model.Purpose, which picks the route through next.
        /// </summary>
        public class SetPurposeFragment : SetProfileFragment, RadioGroup.IOnCheckedChangeListener
        {
            View _view { get; set; }

            TextView lblSetProfilePurpose { get; set; }
            RadioGroup radioGroupPurpose { get; set; }
            RadioButton radioButtonFollowSelf { get; set; }
            RadioButton radioButtonFollowFamily { get; set; }
            RadioButton radioButtonFollowBoth { get; set; }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                _view = inflater.Inflate(Resource.Layout.layout_setProfile_purpose, container, false);

                lblSetProfilePurpose = _view.FindViewById<TextView>(Resource.Id.lblSetProfilePurpose);
                radioGroupPurpose = _view.FindViewById<RadioGroup>(Resource.Id.radioGroupPurpose);
                radioButtonFollowSelf = _view.FindViewById<RadioButton>(Resource.Id.radioButtonFollowSelf);
                radioButtonFollowFamily = _view.FindViewById<RadioButton>(Resource.Id.radioButtonFollowFamily);
                radioButtonFollowBoth = _view.FindViewById<RadioButton>(Resource.Id.radioButtonFollowBoth);
                // Runs before the listener is attached, so it calls OnCheckedChanged itself to
                // copy the purpose from the launching intent into the model.
                setRadioButtonChecked();
                
                lblSetProfilePurpose.Text = ApplicationCore.instance.lang("WHICH_PURPOSE");
                radioButtonFollowSelf.Text = ApplicationCore.instance.lang("Chronic");
                radioButtonFollowFamily.Text = ApplicationCore.instance.lang("Family_Health");
                radioButtonFollowBoth.Text = ApplicationCore.instance.lang("Both");

                radioGroupPurpose.SetOnCheckedChangeListener(this);

                // Runs after the listener is set, so setting Checked fires OnCheckedChanged and a
                // button refresh. model.Purpose already holds the intent's value written by
                // setRadioButtonChecked.
                this.Activity.RunOnUiThread(() =>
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

            void setRadioButtonChecked()
            {
                //取得前一頁MoreFeatureProfileActivity的目的狀態
                var purpose = this.Activity.Intent.GetIntExtra("purpose", (int)UserPurpose.Self);
                //MoreFeatureSetPurposeActivity的初始狀態必須根據MoreFeatureProfileActivity的選擇來
                if (purpose == (int)UserPurpose.Self)
                {
                    radioGroupPurpose.Check(Resource.Id.radioButtonFollowSelf);
                    OnCheckedChanged(radioGroupPurpose, Resource.Id.radioButtonFollowSelf);
                }
                if (purpose == (int)UserPurpose.Family)
                {
                    radioGroupPurpose.Check(Resource.Id.radioButtonFollowFamily);
                    OnCheckedChanged(radioGroupPurpose, Resource.Id.radioButtonFollowFamily);
                }
                if (purpose == (int)UserPurpose.Hybird)
                {
                    radioGroupPurpose.Check(Resource.Id.radioButtonFollowBoth);
                    OnCheckedChanged(radioGroupPurpose, Resource.Id.radioButtonFollowBoth);
                }
            }

            /// <summary>
            /// Ids outside the three buttons leave Purpose unchanged; the buttons are refreshed in
            /// every case.
            /// </summary>
            public void OnCheckedChanged(RadioGroup group, int checkedId)
            {
                switch (checkedId)
                {
                    case Resource.Id.radioButtonFollowSelf:
                        model.Purpose = UserPurpose.Self;
                        break;
                    case Resource.Id.radioButtonFollowFamily:
                        model.Purpose = UserPurpose.Family;
                        break;
                    case Resource.Id.radioButtonFollowBoth:
                        model.Purpose = UserPurpose.Hybird;
                        break;
                }
                RefreshButtonStatu();
            }
        }

        /// <summary>
        /// Second page for Self and Hybird; the three condition buttons sit in two RadioGroups that
        /// act as one choice, and the pick sets model.Targetdisease.
        /// </summary>
        public class SetFollowSelfFragment : SetProfileFragment, RadioGroup.IOnCheckedChangeListener
        {
            View _view { get; set; }

            TextView lblSetProfileSelf { get; set; }
            RadioGroup radioGroupFollowSelf { get; set; }
            RadioGroup radioGroupFollowSelfWeight{ get; set;}
            RadioButton radioButtonBloodPressure { get; set; }
            RadioButton radioButtonBloodSugar { get; set; }
            /// <summary>
            /// The group that last reported a change, used to clear the other group when the user
            /// switches between them.
            /// </summary>
            RadioGroup preGroup;
            RadioButton radioButtonWeight { get; set; }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                _view = inflater.Inflate(Resource.Layout.layout_setProfile_followSelf, container, false);

                lblSetProfileSelf = _view.FindViewById<TextView>(Resource.Id.lblSetProfileSelf);
                radioGroupFollowSelf = _view.FindViewById<RadioGroup>(Resource.Id.radioGroupFollowSelf);
                radioGroupFollowSelfWeight = _view.FindViewById<RadioGroup>(Resource.Id.radioGroupFollowSelfWeight);
                radioButtonBloodPressure = _view.FindViewById<RadioButton>(Resource.Id.radioButtonBloodPressure);
                radioButtonBloodSugar = _view.FindViewById<RadioButton>(Resource.Id.radioButtonBloodSugar);
                radioButtonWeight = _view.FindViewById<RadioButton>(Resource.Id.radioButtonWeight);

                lblSetProfileSelf.Text = ApplicationCore.instance.lang("WHICH_CHRONIC");
                radioButtonBloodSugar.Text = ApplicationCore.instance.lang("DIABETES");
                radioButtonBloodPressure.Text = ApplicationCore.instance.lang("HYPERTENSION");
                radioButtonWeight.Text = ApplicationCore.instance.lang("WEIGHT");

                //4.0.5多一個選項
                radioGroupFollowSelf.SetOnCheckedChangeListener(this);
                radioGroupFollowSelfWeight.SetOnCheckedChangeListener(this);

                // Restores the earlier choice when the page is shown again. Setting Checked fires
                // OnCheckedChanged, which also records the button's group in preGroup.
                switch (model.Targetdisease)
                {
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

                return _view;
            }

            /// <summary>
            /// Example: weight picked while blood pressure was set. The call for the weight group
            /// clears the other group, which fires this handler again with id -1. That inner call
            /// leaves preGroup on the cleared group and matches no case. The outer call then sets
            /// preGroup to the weight group and Targetdisease to BMI.
            /// </summary>
            public void OnCheckedChanged(RadioGroup group, int checkedId)
            {
                //取消另外一個group的選取
                if (preGroup != null && preGroup != group)
                {
                    preGroup.ClearCheck();
                }

                preGroup = group;

                switch (checkedId)
                {
                    case Resource.Id.radioButtonBloodPressure:
                        model.Targetdisease = UserTargetdisease.BloodPressure;
                        break;
                    case Resource.Id.radioButtonBloodSugar:
                        model.Targetdisease = UserTargetdisease.BloodSugar;
                        break;
                    //4.0.5後新增，有些某些情境下連動，但要有App可以只測體重的狀態
                    case Resource.Id.radioButtonWeight:
                        model.Targetdisease = UserTargetdisease.BMI;
                        break;
                }
                RefreshButtonStatu();
            }
        }

        /// <summary>
        /// Last page whenever a family member is tracked; it takes a tracking code and a title
        /// chosen from ApplicationCore.instance.FamilyTitleList, and Complete submits them.
        /// </summary>
        public class SetFollowFamilyFragment : SetProfileFragment
        {
            View _view { get; set; }

            TextView lblSetProfileFamily { get; set; }
            TextView lblSetProfileFamilyinfo { get; set; }
            EditText txtFamilyTrackCode { get; set; }
            TextView txtFamilyTitle { get; set; }
            List<Dictionary<String, String>> lstFamilyTitleResource;
            List<TextView> lstFamilyTitle;
            List<int> lstPickerValue;
            /// <summary>
            /// Position of the last confirmed title in FamilyTitleList, reset to 0 each time the
            /// view is built.
            /// </summary>
            int pickerSelectedIndex;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                _view = inflater.Inflate(Resource.Layout.layout_setProfile_FollowFamily, container, false);

                pickerSelectedIndex = 0;
                //設定字串
                lblSetProfileFamily = _view.FindViewById<TextView>(Resource.Id.lblSetProfileFamily);
                lblSetProfileFamilyinfo = _view.FindViewById<TextView>(Resource.Id.lblSetProfileFamilyinfo);
                txtFamilyTrackCode = _view.FindViewById<EditText>(Resource.Id.txtFamilyTrackCode);
                txtFamilyTitle = _view.FindViewById<TextView>(Resource.Id.txtFamilyTitle);

                lstFamilyTitleResource = new List<Dictionary<string, string>>();
                lstFamilyTitleResource.Add(ApplicationCore.instance.FamilyTitleList);

                lstPickerValue = new List<int>();

                lblSetProfileFamily.Text = ApplicationCore.instance.lang("WHICH_FAMILY");
                lblSetProfileFamilyinfo.Text = ApplicationCore.instance.lang("Late");
                txtFamilyTrackCode.Hint = ApplicationCore.instance.lang("FamilyTrackCode");
                txtFamilyTitle.Hint = ApplicationCore.instance.lang("FamilyTitle");

                List<TextView> lstTxtTarget = new List<TextView>() { txtFamilyTitle };
                // Copies the index the picker stored on its last OK into pickerSelectedIndex, then
                // rebuilds the one-element list so the dialog opens on that title.
                txtFamilyTitle.Click += (object sender, EventArgs e) =>
                {
                    if (lstPickerValue.Count > 0)
                    {
                        pickerSelectedIndex = lstPickerValue[0];
                    }
                    lstPickerValue.Clear();
                    lstPickerValue.Add(pickerSelectedIndex);

                    this.showPickerDialog(lstFamilyTitleResource, ApplicationCore.instance.lang("CHOOSE_TITLE"), lstTxtTarget, lstPickerValue);
                };

                return _view;
            }

            /// <summary>
            /// Adds a relation only when the code or the title has non-whitespace text; otherwise
            /// it reports success with "" at once, and the activity saves the profile.
            /// </summary>
            public override void Complete(AppResultHandler handler)
            {
                base.Complete(handler);

                if (lstPickerValue != null && lstPickerValue.Count > 0)
                {
                    pickerSelectedIndex = lstPickerValue[0];
                }

                var titleKeys = lstFamilyTitleResource[0]?.Keys?.ToArray();
                if (!string.IsNullOrWhiteSpace(txtFamilyTrackCode.Text) || !string.IsNullOrWhiteSpace(txtFamilyTitle.Text))
                {
                    // Sends the dictionary key at the picked position, not the displayed title.
                    // With nothing picked the index is 0, so the first key is used even when only
                    // a code was typed.
                    model.addRelation(txtFamilyTrackCode.Text, titleKeys[pickerSelectedIndex], handler);
                    return;
                }

                handler.Success("");
            }


        }

        /// <summary>
        /// Blood sugar page: the a1c value comes from a two-column picker (whole part 1 to 18,
        /// tenths .0 to .9), or the "do not know" box stores "N".
        /// </summary>
        public class SetBloodSugarFragment : SetProfileFragment, CompoundButton.IOnCheckedChangeListener
        {
            View _view { get; set; }

            TextView lblSetProfileBloodSugar { get; set; }
            TextView txtBloodSugar { get; set; }
            CheckBox btnDoNotKnow { get; set; }

            List<Dictionary<String, String>> lstResource;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                _view = inflater.Inflate(Resource.Layout.layout_setProfile_BloodSugar, container, false);

                lblSetProfileBloodSugar = _view.FindViewById<TextView>(Resource.Id.lblSetProfileBloodSugar);
                txtBloodSugar = _view.FindViewById<TextView>(Resource.Id.txtBloodSugar);
                btnDoNotKnow = _view.FindViewById<CheckBox>(Resource.Id.chkWithoutInput);

                lblSetProfileBloodSugar.Text = ApplicationCore.instance.lang("BLOODSUGAR_TITLE");
                txtBloodSugar.Hint = ApplicationCore.instance.lang("GlycatedHemoglobin");

                //4.0.5增加特例，原值0.0是檢驗血糖，現在改傳000，但檢驗血糖先要從空白開始
                double tmp = 0;
                // tmp stays 0 when a1c does not parse; the text is filled only for a real value,
                // and is left empty for "N", the NOT_MEASURED text or an empty string.
                Double.TryParse(model.a1c, out tmp);
                //原本低於6.5會填000.0，現在前面有0要跳掉
                txtBloodSugar.Text =(model.a1c != "N" && model.a1c != ApplicationCore.instance.lang("NOT_MEASURED") && !string.IsNullOrEmpty(model.a1c)) ? 
                                        AppCore.format(tmp, "0.0") : string.Empty;

                btnDoNotKnow.Text = ApplicationCore.instance.lang("DoNotKnow");
                btnDoNotKnow.Checked = (model.a1c == "N") ? true : false;

                lstResource = new List<Dictionary<string, string>>();

                var pickerDicInt = getNumberDictionary("", 1, 18);
                var pickerDicDecimal = getNumberDictionary(".{0}", 0, 9);

                lstResource.Add(pickerDicInt);
                lstResource.Add(pickerDicDecimal);

                // Example: a1c "6.5" splits to "6" and "5", giving whole index 5 in keys "1".."18"
                // and decimal index 5 for ".5". For "N" the start indexes are 7 (entry "8") and 0
                // (".0").
                var split = model.a1c.Split('.');

                //4.0.5隨血糖改成整數,如果是非實驗量測取得值int轉string會無法使用index找尋 , 使用0來表示
                var pickerIndexInt = (model.a1c == "N")? 7 : pickerDicInt.Keys.ToList().IndexOf(split[0]);

                //如果以未量測,則index不用去取得值 , 4.0.4改成 大於兩碼才把後面的拿來處理 0.0 QC判斷
                var pickerIndexDecimal = (model.a1c == "N" || split.Length < 2) ? 0 : pickerDicDecimal.Keys.ToList().IndexOf(String.Format("."+split[1]));

                List<int> lstPickerIndex = new List<int>() { pickerIndexInt, pickerIndexDecimal };
                List<TextView> lstTxtTarget = new List<TextView>() { txtBloodSugar };

                txtBloodSugar.Click += (object sender, EventArgs e) =>
                {
                    //判斷是否有按下沒有填寫按鈕
                    if (btnDoNotKnow.Checked ) { return; }

                    this.showPickerDialog(lstResource, ApplicationCore.instance.lang("INPUT_BLOOD_SUGAR"), lstTxtTarget, lstPickerIndex);
                };


                // Stores each new text as a1c and refreshes the buttons. When the text is cleared
                // while the box is checked, the "N" written by OnCheckedChanged is kept.
                txtBloodSugar.AfterTextChanged += (object sender, Android.Text.AfterTextChangedEventArgs e) => {
                    if (!string.IsNullOrWhiteSpace(txtBloodSugar.Text))
                    {
                        model.stringValue("a1c", txtBloodSugar.Text);
                        RefreshButtonStatu();
                    }
                    else
                    {
                        if (!btnDoNotKnow.Checked)
                        {
                            model.stringValue("a1c", string.Empty);
                            RefreshButtonStatu();
                        }
                    }
                };
                btnDoNotKnow.SetOnCheckedChangeListener(this);

                // Refreshes once after setup so Next matches the a1c loaded from the model.
                RefreshButtonStatu();

                return _view;
            }
            //開啟關閉輸入框
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                //false enable,true prohibit
                txtBloodSugar.Enabled = !isChecked;
                if (btnDoNotKnow.Checked)
                {
                    model.stringValue("a1c", "N");  //保存未量測時狀態
                }
                else
                {
                    model.stringValue("a1c", string.Empty);
                }
                //勾選時清空文字再檢查按鈕
                if (!txtBloodSugar.Enabled)
                {
                    txtBloodSugar.Text = string.Empty;
                }
                RefreshButtonStatu();
            }

            /// <summary>
            /// Writes the page's final state back to the model when its view is torn down: "N" when
            /// checked, otherwise the shown text parsed as a number.
            /// </summary>
            public override void OnDestroyView()
            {
                base.OnDestroyView();

                if (btnDoNotKnow.Checked)
                {
                    model.stringValue("a1c", "N"); //保存未量測時狀態
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(txtBloodSugar.Text))
                    {
                        model.doubleValue("a1c", double.Parse(txtBloodSugar.Text));
                    }
                }
            }
        }

        /// <summary>
        /// Blood pressure page: systolic picked from 40 to 230 and diastolic from 30 to 210 (shown
        /// with a " / " prefix), or both stored as "N" when "do not know" is checked.
        /// </summary>
        public class SetBloodPressureFragment : SetProfileFragment, CompoundButton.IOnCheckedChangeListener
        {
            View _view { get; set; }

            TextView lblSetProfileBloodPressure { get; set; }
            TextView txtBloodPressureSys { get; set; }
            TextView txtBloodPressureDia { get; set; }
            CheckBox btnDoNotKnow { get; set; }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                _view = inflater.Inflate(Resource.Layout.layout_setProfile_BloodPressure, container, false);

                lblSetProfileBloodPressure = _view.FindViewById<TextView>(Resource.Id.lblSetProfileBloodPressure);
                txtBloodPressureSys = _view.FindViewById<TextView>(Resource.Id.txtBloodPressureSys);
                txtBloodPressureDia = _view.FindViewById<TextView>(Resource.Id.txtBloodPressureDia);
                btnDoNotKnow = _view.FindViewById<CheckBox>(Resource.Id.chkWithoutInput);

                lblSetProfileBloodPressure.Text = ApplicationCore.instance.lang("BLOODPPRESSURE_TITLE");
                // For "N" the fields show the SysText and DiaText placeholders instead of numbers.
                txtBloodPressureDia.Text = String.Format(" / {0}", (model.dia == "N") ? ApplicationCore.instance.lang("DiaText") : model.dia);
                txtBloodPressureSys.Text = (model.sys == "N") ? ApplicationCore.instance.lang("SysText") : model.sys;
                btnDoNotKnow.Text = ApplicationCore.instance.lang("DoNotKnow");
                btnDoNotKnow.Checked = (model.sys == "N" && model.dia == "N") ? true : false;

                var lstResource = new List<Dictionary<String, String>>();

                var pickerDicHigh = getNumberDictionary("", 40, 230);
                var pickerDicLow = getNumberDictionary(" / {0}", 30, 210);

                lstResource.Add(pickerDicHigh);
                lstResource.Add(pickerDicLow);

                // Example: sys "120" is at index 80 in keys "40".."230", and dia "80" becomes " /
                // 80" at index 50. For "N" the indexes 100 and 60 open the picker on "140" and " /
                // 90".
                var pickerIndexHigh = (model.sys != "N") ? pickerDicHigh.Keys.ToList().IndexOf(model.sys) : 100;
                var pickerIndexLow = (model.dia != "N") ? pickerDicLow.Keys.ToList().IndexOf(String.Format(" / {0}", model.dia)) : 60;

                List<int> lstPickerIndex = new List<int>() { pickerIndexHigh, pickerIndexLow };
                List<TextView> lstTxtTarget = new List<TextView>() { txtBloodPressureSys, txtBloodPressureDia };

                // Both fields open the same two-column dialog, which fills both at once through
                // lstTxtTarget.
                txtBloodPressureSys.Click += (object sender, EventArgs e) =>
                {
                    if (btnDoNotKnow.Checked) { return; }
                    this.showPickerDialog(lstResource, ApplicationCore.instance.lang("INPUT_BLOOD_PRESURE"), lstTxtTarget, lstPickerIndex);
                };

                txtBloodPressureDia.Click += (object sender, EventArgs e) =>
                 {
                     if (btnDoNotKnow.Checked) { return; }
                     this.showPickerDialog(lstResource, ApplicationCore.instance.lang("INPUT_BLOOD_PRESURE"), lstTxtTarget, lstPickerIndex);
                 };

                btnDoNotKnow.SetOnCheckedChangeListener(this);

                // Skipped while the box is checked, so the placeholder text set in
                // OnCheckedChanged is never parsed as a number.
                txtBloodPressureSys.AfterTextChanged += (object sender, Android.Text.AfterTextChangedEventArgs e) =>
                {
                    if (!btnDoNotKnow.Checked)
                    {
                        if (!string.IsNullOrWhiteSpace(txtBloodPressureSys.Text))
                        {
                            model.doubleValue("sys", double.Parse(txtBloodPressureSys.Text));
                            RefreshButtonStatu();
                        }
                        else
                        {
                            model.stringValue("sys", string.Empty);
                            RefreshButtonStatu();
                        }
                    }
                };

                txtBloodPressureDia.AfterTextChanged += (object sender, Android.Text.AfterTextChangedEventArgs e) =>
                {
                    if (!btnDoNotKnow.Checked)
                    {
                        //要把前面的" / "轉換掉
                        if (!string.IsNullOrWhiteSpace(txtBloodPressureDia.Text))
                        {
                            // The " / " prefix from the picker is stripped before parsing, so " /
                            // 90" is stored as 90.
                            model.doubleValue("dia", double.Parse(txtBloodPressureDia.Text.Replace(" / ", "")));
                            RefreshButtonStatu();
                        }
                        else
                        {
                            model.stringValue("dia", string.Empty);
                            RefreshButtonStatu();
                        }
                    }
                };

                RefreshButtonStatu();

                return _view;
            }
            //開啟關閉輸入框
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                //false enable,true prohibit
                txtBloodPressureSys.Enabled = txtBloodPressureDia.Enabled = !isChecked;
                // The model gets "N" before the placeholders are written; the text handlers skip
                // them because the box is already checked.
                if (isChecked)
                {
                    model.stringValue("sys", "N");
                    model.stringValue("dia", "N");

                    //檢查填寫的Button狀態
                    RefreshButtonStatu();

                    //清除數值，文字顯示為NA
                    txtBloodPressureDia.Text = " / " + ApplicationCore.instance.lang("DiaText");
                    txtBloodPressureSys.Text = ApplicationCore.instance.lang("SysText");
                }
                else
                {
                    // Unchecking empties both values, so Next stays disabled until the picker
                    // fills both fields again.
                    model.stringValue("sys", string.Empty);
                    model.stringValue("dia", string.Empty);
                    RefreshButtonStatu();
                }
            }

            /// <summary>
            /// Saves the final state when the view is torn down: "N" for both when checked.
            /// Otherwise numbers are saved only when both fields hold text and neither shows its
            /// placeholder.
            /// </summary>
            public override void OnDestroyView()
            {
                base.OnDestroyView();

                if (btnDoNotKnow.Checked)
                {
                    model.stringValue("sys", "N");
                    model.stringValue("dia", "N");
                    return;
                }

                if (!string.IsNullOrWhiteSpace(txtBloodPressureSys.Text) && !string.IsNullOrWhiteSpace(txtBloodPressureDia.Text))
                {
                    if (txtBloodPressureSys.Text != ApplicationCore.instance.lang("SysText") && txtBloodPressureDia.Text != " / " + ApplicationCore.instance.lang("DiaText"))
                    {
                        model.doubleValue("sys", double.Parse(txtBloodPressureSys.Text));
                        model.doubleValue("dia", double.Parse(txtBloodPressureDia.Text.Replace(" / ", "")));
                    }
                }
            }
        }

        #endregion
    }
}
