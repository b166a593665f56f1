/*
 * Drives the home screen, which has a pager with one page per user from
 * HomeViewModel.ViewUserData, a page indicator, a message list with a "more" footer, and a
 * draggable floating button that shows a widget image. The model's Ready event refills the _users
 * list, and HomePageAdapter reads that same list directly; message events refill the list and then
 * request the widget for the button. Selecting a page shows a loading overlay, refreshes that
 * page's HomeContainerFragment, may show a tutorial or a step-device prompt, and hides the overlay
 * after two seconds. Touches on the button are split into drags, which are clamped to the parent
 * and snapped to a side, and taps, which open the widget's URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Android.Content;
using Android.App;
using Android.Runtime;
using Android.Graphics;
using Android.Views.Animations;
using Android.Util;
namespace galratro.droid
{
	public class HomeViewPageFragment : Android.Support.V4.App.Fragment, ViewPager.IOnPageChangeListener, Android.Views.View.IOnTouchListener
	{

		HomeViewModel _model;
		/// <summary>
		/// The pager adapter holds this same list instance, so it is cleared and refilled in place
		/// rather than replaced.
		/// </summary>
		IList<User> _users;
		/// <summary>
		/// Created in OnCreateView and handed to the list adapter; messageUpdated refills this same
		/// list.
		/// </summary>
		List<HealthMessage> messages;
		public User Owner { get; private set; }
		public string Hid { get; set; }
		public bool IsLoading;
		public bool IsDraging;
        AppCore core;
		CustomViewPager _viewpage;
		View _view;
		View footerview;

		RelativeLayout _rlNoRelated;
		RelativeLayout _loadLayout;
        RelativeLayout _loadingView;
		TextView _txtTitle;
		ListView lvInteractGround;
		HomePageAdapter _adapter;
		InteractGroundListAdapter InteractGroundAdapter;
		PageIndicator pageIndicator;
        Button btnMoreMessages;
		/// <summary>
		/// Last selected page; updateView passes it to the indicator, so a rebuild keeps the
		/// indicator on that page.
		/// </summary>
		private int currIndex = 0;

        /// <summary>
        /// Cached tutorial flags: once a flag is true it is no longer read from
        /// core.isShowTutorials.
        /// </summary>
        bool IsTutorialCurrentUser, IsTutorialFamily;

		/// <summary>
		/// Drag state for the floating button: lastFab* marks where the last applied move ended,
		/// firstFab* is the Down point used to detect a tap, and the parent sizes bound the drag.
		/// </summary>
		private bool isFabDrag;
        private int lastFabX;
        private int lastFabY;
        private int parentFabHeight; // 放置Fab的父容器的高度
        private int parentFabWidth;
        /// <summary>
        /// System touch slop in pixels, read in OnCreateView; it serves both the drag filter and
        /// the tap test.
        /// </summary>
        private int slop;
		private Android.Support.Design.Widget.FloatingActionButton fab;
        private int firstFabX;
        private int firstFabY;

		/// <summary>
		/// Lets OnPageScrolled fire the selection of page 0 once, because ViewPager does not report
		/// its starting page as selected.
		/// </summary>
		bool pageItemFirst = true;
		public override void OnCreate(Bundle savedInstanceState)
		{
			
			base.OnCreate(savedInstanceState);
            core = ApplicationCore.instance;

			_users = new List<User>();
			// The adapter gets the shared _users list, and its loading events are routed to this
			// fragment's overlay.
			_adapter = new HomePageAdapter(ChildFragmentManager, _users, this);
			_adapter.ShowLoading += (s, e) => {
                showLoading();
			};
			_adapter.HideLoading += (s, e) => {
                HideLoading();
			};

			_model = new HomeViewModel(ApplicationCore.instance);
			_model.Ready += (b, d) =>
			{
				// When the Google Fit app package is not installed, Google Fit is removed from
				// core before initStep runs.
				if(!((ApplicationCore)core).isPackageExisted("com.google.android.apps.fitness", this.Activity.PackageManager)){
                    ((ApplicationCore)core).removeGoogleFit();
                }
                 core.initStep();


				// updateView touches views, so it is posted to the UI thread.
				Activity.RunOnUiThread(() =>
				{
					updateView();
				});

				_model.getLatestMessage();
				if (ApplicationCore.instance.CurrentUser != null)
				{
					Crashlytics.Crashlytics.SetUserName(ApplicationCore.instance.CurrentUser.Account);
				}
			};
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			// The inflated view is kept across calls, so a recreated view reuses the same widgets
			// and the handlers below are attached only once; prepare at the end still runs on
			// every call.
			if (_view == null)
			{
				_view = inflater.Inflate(Resource.Layout.viewpagefragment, container, false);
                _viewpage = _view.FindViewById<CustomViewPager>(Resource.Id.viewpager);
                _loadingView = _view.FindViewById<RelativeLayout>(Resource.Id.rl_loading);
				_rlNoRelated = _view.FindViewById<RelativeLayout>(Resource.Id.rlNoRelated);
				_txtTitle = _view.FindViewById<TextView>(Resource.Id.title);
				lvInteractGround = _view.FindViewById<ListView>(Resource.Id.lv_interactGround);
				pageIndicator = _view.FindViewById<PageIndicator>(Resource.Id.pageIndicator);
				// The indicator starts with the current user count, which is zero before Ready has
				// filled the list; updateView initializes it again.
				int count = _users.Count;
				int currentItem = 0;
				pageIndicator.Init(count, currentItem);
				fab = _view.FindViewById<FloatingActionButton>(Resource.Id.fab);
                fab.SetOnTouchListener(this);
                slop = ViewConfiguration.Get(Activity).ScaledTouchSlop;

				_viewpage.Adapter = _adapter;
				_viewpage.AddOnPageChangeListener(this);
				// The pager reports to this fragment's listener methods and also to the
				// indicator's handler.
				_viewpage.PageSelected += pageIndicator.PageSelectedHandler;

				_txtTitle.Text = ApplicationCore.instance.lang("NO_RELATION_USER_PLEASE_GO_MORE_TO_ADD");

				createFooterView();

				// The assignment creates the messages list and shares that instance with the
				// adapter.
				InteractGroundAdapter = new InteractGroundListAdapter(Activity,messages = new List<domain.HealthMessage>());
				lvInteractGround.Adapter = InteractGroundAdapter;
				lvInteractGround.AddFooterView(footerview);

				lvInteractGround.ItemClick += (sender, e) =>
				{
					// ListView positions include header rows, so the header count is subtracted to
					// index the adapter.
					var message = InteractGroundAdapter[e.Position - lvInteractGround.HeaderViewsCount];
					// A link that isFollowed accepts is opened; on success an unread message is
					// marked read, and a failed mark is ignored.
					if(isFollowed(message.link))
					{
						new AndroidLinkHelper(this.Context).open(message.link, new AppResultHandler() { 
							Success = (b) => { 
								if (!message.read)
								{
									_model.setMessageRead(message.id, new AppResultHandler() { 
										Fail = (d) => { 
											return;
										}
									});
								}
							}
						});
						return;
					}
					
					// Otherwise the link is a diary link for a user who is neither the current nor
					// a related user, so only a notice dialog is shown.
					Activity.RunOnUiThread(() => {
						new AlertDialog.Builder(Activity)
							.SetMessage(core.lang("CANCEL_FOLLOW"))
							.SetCancelable(true)
							.SetPositiveButton(core.lang("CONFIRM"), (obj, handle) => {
								(obj as AlertDialog).Dismiss();
							})
							.Show();
					});
				};
			}
			// Runs on every view creation, including when the cached view is returned.
			_model.prepare();
			return _view;
		}

		/// <summary>
		/// Returns false only for a link whose authority is "diary" and whose query has no hid, or
		/// names a hid that is neither the current user's nor a related user's. Example: a diary
		/// link with an unrelated user's hid passes the first two checks, fails the current-user
		/// check and hasRelatedUser, and returns false. Empty links and links with other
		/// authorities count as followed.
		/// </summary>
		private bool isFollowed(string link)
		{
			if(string.IsNullOrEmpty(link)){
				return true;
			}
			var uri = new System.Uri(link);
			if(uri.Authority != "diary"){
				return true;
			}
			var queryPair = AppCore.parseQueryPart(uri.Query);
			if(!queryPair.Keys.Contains("hid")){
				return false;
			}
			if(core.userWithHID(queryPair["hid"]) == core.CurrentUser){
				return true;
			}
			if(!core.hasRelatedUser(queryPair["hid"])){
				return false;
			}
			return true;
		}

		public override void OnStart()
		{
			base.OnStart();
			// WidgetUpdated is added on every start and never removed, so it can gain a duplicate
			// handler each time the fragment starts again; MessageUpdated follows OnResume/OnPause.
			_model.WidgetUpdated += updateWidget;
		}



        private void updateWidget(object sender, EventArgs e)
        {
            Bitmap image;
            var imageHelper = new AndroidImageHelper();
            // Only the first widget is used. With no widget the button is hidden.
            if(_model.FloatWidget.FirstOrDefault() != null){
                fab.Visibility = ViewStates.Visible;
                // The first widget's img text, with two padding characters appended, is decoded as
                // base64 into the button image.
                image = (Bitmap)imageHelper.base64decode(_model.FloatWidget.FirstOrDefault().img + "==");
                
				Activity.RunOnUiThread(() => {
					fab.SetScaleType(ImageView.ScaleType.FitXy);
					fab.SetImageBitmap(image);
				});
				return;
			}
			fab.Visibility = ViewStates.Gone;
        }

        void messageUpdated(object sender, EventArgs e)
		{
			try
			{
				// Only exceptions thrown while posting are caught; the posted work runs later,
				// outside this try.
				Activity.RunOnUiThread(() =>
				{
					messages.Clear();
					messages.AddRange(_model.Messages);
					InteractGroundAdapter.NotifyDataSetChanged();
					// A widget request follows every message refresh.
					_model.getWidget();
				});
			}
			catch (System.Exception ex)
			{
				System.Console.WriteLine(ex);
			}
		}
		public override void OnResume()
		{
			base.OnResume();
			// MessageUpdated is attached only while resumed, and OnPause detaches it; messages are
			// fetched again only when a user is logged in.
			_model.MessageUpdated += messageUpdated;
			if(core.CurrentUser != null)
			    _model.getLatestMessage();
		}
		
		public override void OnPause()
		{
			base.OnPause();
			_model.MessageUpdated -= messageUpdated;
		}

		void updateView()
		{
			((ActivityBase)Activity).redirectPage();

			// Rebuilt in place because the adapter holds this list; with PositionNone in the
			// adapter, NotifyDataSetChanged recreates every page.
			_users.Clear();
			foreach (var u in _model.ViewUserData)
				_users.Add(u);
			pageIndicator.Init(_users.Count, currIndex);
			_adapter.NotifyDataSetChanged();
			// With zero users the pager, message list and indicator are hidden and the "no related
			// user" panel is shown; with one or more users it is the reverse.
			_viewpage.Visibility = _users.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
			_rlNoRelated.Visibility = _users.Count != 0 ? ViewStates.Gone : ViewStates.Visible;
			lvInteractGround.Visibility = _users.Count == 0 ? ViewStates.Gone : ViewStates.Visible;

			// The indicator is hidden for individual-purpose users or when there are no pages;
			// with no user logged in it follows the page count alone.
			pageIndicator.Visibility = ApplicationCore.instance.CurrentUser?.purpose == UserPurpose.Self || _users.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
		}

		/// <summary>
		/// Pops a dialog offering to bind a step device; confirming opens BindGoogleFitActivity
		/// with a fixed device title.
		/// </summary>
		void OnSportDeviceRequest()
		{
			Activity.RunOnUiThread(() => {
				var titleContainer = ((Activity)Context).GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                View sportContainer  = titleContainer.Inflate(Resource.Layout.SportDeviceConnectBinDingView, null, false);
                TextView titleTV = sportContainer.FindViewById<TextView>(Resource.Id.title);
                TextView activityTV = sportContainer.FindViewById<TextView>(Resource.Id.activity);
                ImageView helpIV = sportContainer.FindViewById<ImageView>(Resource.Id.helpImage);
                Button confirmBTN = sportContainer.FindViewById<Button>(Resource.Id.btnConfirm);
                Button cancelBTN = sportContainer.FindViewById<Button>(Resource.Id.btnCancel);
                titleTV.Text = core.lang("BIND_STEP_DEVICE");
				activityTV.Text = "";

				confirmBTN.Text = core.lang("CONFIRM");
				cancelBTN.Text = core.lang("CANCEL");
                Dialog confirmDialog = PopupViewHelper.Popup(Activity,sportContainer);

                confirmBTN.Click += (obj, arg) =>
                {
                    if (confirmDialog.IsShowing)
                    {
                        confirmDialog.Dismiss();
                    }
                    Intent intent = new Intent(Activity, typeof(BindGoogleFitActivity));
                    intent.PutExtra("DEVICE_TITLE", "軟體計步器");
                    Activity.StartActivity(intent);
                };

                cancelBTN.Click += (obj, arg) =>
                {
                    // Declining sets IsNeedinitStep to "false", which showTutorial's no-tutorial
                    // path reads as non-empty, so that path stops prompting.
                    ApplicationCore.instance.IsNeedinitStep = "false";
                    if (confirmDialog.IsShowing)
                    {
                        confirmDialog.Dismiss();
                    }
                };
			});

		}

		void createFooterView()
		{
			// The footer's button opens InteractGroundActivity for the current user;
			// ReorderToFront brings an existing instance forward instead of stacking a new one.
			footerview = Activity.LayoutInflater.Inflate(Resource.Layout.InteractGroundItemFooter, null);
            btnMoreMessages = footerview.FindViewById<Button>(Resource.Id.btn_MoreMessages);
			btnMoreMessages.Text = core.lang("MoreMessage");
			btnMoreMessages.Click += (sender, e) =>
			{
                Android.Content.Intent intent = new Android.Content.Intent(Activity, typeof(InteractGroundActivity));
                intent.PutExtra("hid", core.CurrentUser.Hid);
                intent.SetFlags(ActivityFlags.ReorderToFront);
                StartActivity(intent);
                
			};
		}

		/// <summary>
		/// Picks the tutorial images for the page's user: the own-page set if that tutorial was not
		/// yet shown, otherwise the family set for another user's page. Each flag is set true
		/// locally and sent to the server before the dialog appears, so each tutorial shows at most
		/// once. Example: the first visit to one's own page adds five images; a later visit reads
		/// true and adds none.
		/// </summary>
		private void showTutorial(User user)
        {
            var lstTutorialImage = new List<int>();

            // After the tutorial closes, the step-device prompt appears if step counting has not
            // started; this callback does not read IsNeedinitStep.
            var dialog = new TutorialDialog(() =>
            {
                if(!core.getStepDeviceStartState())
                {
                    OnSportDeviceRequest();
                }
            });

            if (!IsTutorialCurrentUser)
            {
                IsTutorialCurrentUser = core.isShowTutorials["Tutorial_Home_CurrentUser"];
            }

            if (!IsTutorialFamily)
            {
                IsTutorialFamily = core.isShowTutorials["Tutorial_Home_Family"];
            }

            if (_model.isSelf(user))
            {
                if (!IsTutorialCurrentUser)
                {
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a4_a);
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a4_b);
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a4_c);
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a4_e);
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a4_f);

                    // Update Tutorial HashSet on Local
                    core.isShowTutorials["Tutorial_Home_CurrentUser"] = true;

                    // Update Tutorial HashSet on Web
                    _model.setTutorialValue("Tutorial_Home_CurrentUser",true);
                }
            }

            if (!_model.isSelf(user))
            {
                if (!IsTutorialFamily)
                {
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a2_a);
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a2_b);
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a2_c);
                    lstTutorialImage.Add(Resource.Drawable.new_tutor_a2_d);

                    // Update Tutorial HashSet on Local
                    core.isShowTutorials["Tutorial_Home_Family"] = true;

                    // Update Tutorial HashSet on Web
                    _model.setTutorialValue("Tutorial_Home_Family",true);
                }
            }
                
            if (lstTutorialImage.Count > 0)
            {
                dialog.lstImage = lstTutorialImage;
                
                dialog.Show(ChildFragmentManager, "");    
            }
            else
            {
				// With no tutorial to show, the step-device prompt appears only when step counting
				// has not started and IsNeedinitStep is still empty.
				if(!core.getStepDeviceStartState() && string.IsNullOrEmpty(ApplicationCore.instance.IsNeedinitStep)){
					OnSportDeviceRequest();
				}
			}
            
		}
        #region ViewPager_AddOnPageChangeListener
        public void OnPageScrollStateChanged(int state)
		{
			// True only in the dragging state; settling and idle both clear it.
			IsDraging = state == ViewPager.ScrollStateDragging;
		}

		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
			// The first scroll report with zero offset stands in for the initial selection of page
			// 0, and the flag stops any repeat.
			if(pageItemFirst && 0 == positionOffset && 0 == positionOffsetPixels)
			{
				OnPageSelected(0);
				pageItemFirst = false;
			}
		}

		public void showLoading() 
		{
            // The result is Visible in either branch.
            _loadingView.Visibility = _loadingView.Visibility != ViewStates.Visible ? ViewStates.Visible : _loadingView.Visibility;
			// Paging and the pager itself are disabled while loading; HideLoading turns paging
			// back on.
			_viewpage.setPagingEnabled(false);
			_viewpage.Enabled = false;
            IsLoading = true;
        }

		public void HideLoading() 
		{
			_loadingView.Visibility = ViewStates.Gone;
            _viewpage.setPagingEnabled(true);
            IsLoading = false;
        }

		public void OnPageSelected(int position)
		{
			// InstantiateItem returns the page's fragment from the adapter, and that fragment is
			// refreshed under the overlay.
			showLoading();
			(_adapter.InstantiateItem(_viewpage, position) as HomeContainerFragment).RefreshView();

            showTutorial(_users[position]);

            // currIndex is stored for updateView. The delayed HideLoading fires 2000 ms later even
            // if the page never reports that it has finished.
            currIndex = position;

            // 避免 RunOnUIThread 在 PageSelected 之後的 Loading 沒有關掉
            (new Handler()).PostDelayed(HideLoading, 2000);
		}
		#endregion
        public void setPagingEnabled(bool isEnable)
        {
            _viewpage.setPagingEnabled(isEnable);
        }

		/// <summary>
		/// Handles both dragging and tapping the floating button. A tap is an Up event within the
		/// touch slop of the Down coordinates; returning true consumes every event.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			// 觸到的當前位置
            var currentX = (int)e.RawX;
			var currentY = (int)e.RawY;
            
            switch (e.Action)
            {
                // A new press clears the drag flag, stops the parent from intercepting the
                // gesture, and records the parent's size, which bounds the drag.
                case MotionEventActions.Down:
                    v.Pressed = true;
                    isFabDrag = false; // 每次按下要讓IsDrag成false
                    // 要讓fab跟父控制器討要控制權
                    v.Parent.RequestDisallowInterceptTouchEvent(true);
                    // 首次觸地的座標
                    firstFabX = currentX;
                    firstFabY = currentY;
                    // 當前fab的位置
                    lastFabX = currentX;
                    lastFabY = currentY;

                    if (v.Parent != null)
                    {
                        // parent是指放置fab的容器FrameLayout
                        var parent = (ViewGroup)v.Parent;

                        // FAB的父容器高度
                        parentFabHeight = parent.Height;
                        parentFabWidth = parent.Width;
                    }

                    break;
                // 拖移開始時移動觸地點
                case MotionEventActions.Move:
                    // A parent size of zero, as when Down found no parent, disables dragging.
                    if (parentFabHeight <= 0 || parentFabWidth <= 0)
                    {
                        // 不開啟IsDrag
                        isFabDrag = false;
                    }
                    else
                    {
                        // 移動距離=現在 - 之前
                        var dx = currentX - lastFabX;
                        var dy = currentY - lastFabY;

                        // moving = 對移動距離用畢式定理
                        var moving = (int)System.Math.Sqrt((dx * dx) + (dy * dy));
                        // 因為ACTION_MOVE速度很快要過濾
                        if (moving == 0 || moving <= slop)
                        {
                            // Below the slop nothing moves and lastFab* keeps its value, so small
                            // steps add up: with slop 8, a 5 px move is ignored, and the next 5 px
                            // measures 10 from the last point, so the button jumps 10.
                            isFabDrag = false;
                        }
                        else
                        {
                            //開啟fabDrag
                            isFabDrag = true;
                            var x = v.GetX() + dx; // 現在的Fab X座標
                            var y = v.GetY() + dy; // 現在的Fab Y座標

                            // 父容器阻擋器
                            x = (x < 0)
                                    ? 0 // 如果X軸座標小於零，就讓他停在0
                                    : ((x > parentFabWidth - v.Width)
                                        ? parentFabWidth - v.Width // 超過右方邊界，就停在右方邊界的位子
                                        : x);

                            // Clamped like x: with a parent 1600 high and a button 150 high, y =
                            // 1500 becomes 1450.
                            y = (y < 0)
                                    ? 0
                                    : ((y + v.Height > parentFabHeight)
                                        ? parentFabHeight - v.Height
                                        : y);

                            v.SetX(x);
                            v.SetY(y);

                            // 更新fab目前的位置
                            lastFabX = currentX;
                            lastFabY = currentY;
                        }
                    }
                    break;

                case MotionEventActions.Up:

                    if (IsDrag())
                    {
                        // 放開fab 恢復按鈕的繼續點擊能力
                        v.Pressed = false;
                    }

                    // The button snaps to a side after every release, including after a tap.
                    welt(v, currentX);

                    // Movement within the drag filter still counts as a tap.
                    if (System.Math.Abs(currentX - firstFabX) <= slop && System.Math.Abs(currentY - firstFabY) <= slop && _model.FloatWidget?.FirstOrDefault() != null)
                    {
                        var floatWidget = _model.FloatWidget?.FirstOrDefault();
                        Intent intent = new Intent(Context, typeof(WebViewActivity));
                        intent.PutExtra("title", floatWidget.name);
						intent.PutExtra("url", floatWidget.url);
                        StartActivity(intent);
                    }
                    break;
                default:
                    break;
            }

            // Every event is consumed, so the button's own click handling never runs; taps are
            // detected above.
            return true;
		}

		/// <summary>
		/// Animates the button over 500 ms to the right edge when the raw finger x is at or past
		/// half the parent width, otherwise to x = 3. Example: with a parent 1080 wide, a button
		/// 150 wide at x = 400 and a finger at 700, XBy(530) ends the button at x = 930.
		/// </summary>
		private void welt(View view, int currentX)
        {
            // Both sides are true only when the parent width minus the button width is zero and x
            // is zero, so there is nowhere to snap.
            if (isLeftSide(view) && isRightSide(view))
            { 
                //防呆
            }
            else if (currentX >= parentFabWidth / 2)
			{
                // fab在右側
                view.Animate()
                    .SetInterpolator(new DecelerateInterpolator())
                    .SetDuration(500)
                    .XBy(parentFabWidth - view.Width - view.GetX())
                    .Start();
			}
			else
			{
				// fab在左側
                view.Animate()
                    .SetInterpolator(new DecelerateInterpolator())
                    .SetDuration(500)
                    .XBy(view.GetX() * -1 + 3) // +邊框
                    .Start();
			}

        }

        private bool IsDrag()
        {
            return isFabDrag;
        }

        private bool isLeftSide(View view)
        {
            return view.GetX() == 0;
        }

        private bool isRightSide(View view)
        {
            return view.GetX() == parentFabWidth - view.Width;
        }

		/// <summary>
		/// Builds one HomeContainerFragment per user from the shared list; Count and each page's
		/// Hid are read from it at call time.
		/// </summary>
		class HomePageAdapter : FragmentStatePagerAdapter
		{
			private readonly IList<User> _users;
			public EventHandler ShowLoading;
			public EventHandler HideLoading;
			HomeViewPageFragment homeViewPageFragment;

			public HomePageAdapter(Android.Support.V4.App.FragmentManager fm, IList<User> users, HomeViewPageFragment fragment) : base(fm)
			{
				this._users = users;
				this.homeViewPageFragment = fragment;

    		}

			public override int Count
			{
				get
				{
					return _users.Count;
				}
			}

			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				// A full garbage collection is forced for every even position.
				if (position % 2 == 0)
				{
					System.GC.Collect();
				}
				var m = _users[position];
				// The base class may return an existing fragment, so Hid, Position, Count and the
				// loading handlers are set again each time.
				var fragment = (HomeContainerFragment)base.InstantiateItem(container, position);
				fragment.Hid = m.Hid;
				fragment.Position = position;
				fragment.Count = _users.Count;
				if (ShowLoading != null)
					fragment.ShowLoading = ShowLoading;
				if (HideLoading != null)
					fragment.HideLoading = HideLoading;
				return fragment;
			}

			public override IParcelable SaveState()
			{
				// Returning null saves no page state, so pages are rebuilt from GetItem after a
				// restore.
				return null;
			}
			public override int GetItemPosition(Java.Lang.Object objectValue)
			{
				// PositionNone makes every page be destroyed and rebuilt on NotifyDataSetChanged,
				// so a changed user list is always shown.
				return PositionNone;
			}

			int mCurrentPosition = -1;

   

			public override Android.Support.V4.App.Fragment GetItem(int position)
			{


				var m = _users[position];
				return new HomeContainerFragment(){ Hid = m.Hid, Position = position, Count = _users.Count};
			}

		}
	}
}
