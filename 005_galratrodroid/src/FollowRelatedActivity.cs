/*
 * Lists the users followed as relations, with two modes toggled by the edit button. In one, a long
 * press starts a drag that reorders the list and saves the new order through the view model. In
 * the other, tapping a row asks whether to remove that relation. DragAndReorderAdapter wraps the
 * model's RelatedUser list itself, so reordering and removal in the adapter change the same list
 * the activity counts and sends back to the model. OnResume rebuilds the adapter whenever the
 * screen returns, and a footer memo and an empty-list label follow the list's size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "FollowFamilyActivity")]
	public class FollowRelatedActivity : ActivityBase
	{
		/// <summary>
		/// Inflated once in InitUI, then added or removed as the mode changes. Each add is preceded
		/// by a remove so the list holds it at most once.
		/// </summary>
		View footer;

		TextView txtTitle;
		TextView txtMemo;
        private TextView txtEmpty;

        Button btnEdit;
		Button btnAddFamily;
		ImageButton btnBack;
		ListView lvFamily;

		AppCore core;
        LinearLayout llBottom;
		/// <summary>
		/// Recreated in every OnResume; the edit button lambda and the drag handler use whichever
		/// instance is current.
		/// </summary>
		DragAndReorderAdapter myAdapter;
        FollowRelationViewModel model;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			core = ApplicationCore.instance;
            model = new FollowRelationViewModel(core);

			InitUI();
		}

		private void InitUI()
		{
			SetContentView(Resource.Layout.FollowRelatedPage);

			btnBack = FindViewById<ImageButton>(Resource.Id.btn_back);
			btnBack.Click += (object sender, EventArgs e) => {
				Finish();
			};

			llBottom = FindViewById<LinearLayout>(Resource.Id.ll_bottom);
            txtTitle = FindViewById<TextView>(Resource.Id.txt_title);
			txtTitle.Text = core.lang("FOLLOW_FAMILY");

            btnEdit = FindViewById<Button>(Resource.Id.btn_edit);
            btnEdit.Text = core.lang("EDIT");

            // Shown only when relations exist; OnResume repeats this after the list is bound.
            btnEdit.Visibility = (model.RelatedUser.Count > 0) ? ViewStates.Visible : ViewStates.Gone;
            btnEdit.Click += (object sender, EventArgs e) =>
            {
				RunOnUiThread(() =>
				{
					// The check compares against localized text, so the button's label doubles as
					// the mode flag. The label starts as EDIT, so the first tap takes the else
					// branch: rows get the IsEdited=false icon, dragging stops and a tap opens the
					// removal dialog. The next tap, with the label FINISH, restores dragging and
					// the footer.
					if (btnEdit.Text == core.lang("FINISH"))
					{
						btnEdit.Text = core.lang("EDIT");
						myAdapter.IsEdited = true;
						lvFamily.ItemLongClick += OnListviewItemLongClick;
						lvFamily.ItemClick -= OnListViewItemClick;

                        // The footer is removed before it is added, as OnResume does, so the
                        // list never holds it more than once.
                        if (footer != null && model.RelatedUser.Count > 0)
                        { 
                            lvFamily.RemoveFooterView(footer);
                            lvFamily.AddFooterView(footer, null, false);
                        }
                        llBottom.Visibility = ViewStates.Visible;
                    }
                    else
						{
						myAdapter.IsEdited = false;
						btnEdit.Text = core.lang("FINISH");
						// Handlers are swapped together with the label, and the label alternates,
						// so each += is matched by a -= and neither handler is attached twice.
						lvFamily.ItemLongClick -= OnListviewItemLongClick;
						lvFamily.ItemClick += OnListViewItemClick;

						if (footer != null)
						{
							lvFamily.RemoveFooterView(footer);
						}
                        llBottom.Visibility = ViewStates.Gone;
                    }
                    // Called in both modes, because removals in one mode can empty the list.
                    setEmptyVisible();
				});
			};

			txtEmpty = FindViewById<TextView>(Resource.Id.txt_no_relative);
			txtEmpty.Text = core.lang("HAVE_NO_FOLLOWED_RELATION");
			// Runs before lvFamily is looked up, which is fine because setEmptyVisible touches
			// only txtEmpty and the model.
			setEmptyVisible();
            
            lvFamily = FindViewById<ListView>(Resource.Id.lv_family);
			lvFamily.Drag += OnListviewDrag;
            // Dragging is the starting mode, matching the EDIT label and the IsEdited=true set in
            // OnResume.
            lvFamily.ItemLongClick += OnListviewItemLongClick;

			footer = LayoutInflater.Inflate(Resource.Layout.FollowRelatedFooter, null);            
            // With no relations the footer is inflated but not attached, and txtMemo stays null,
            // which OnDestroy checks for.
            if (model.RelatedUser.Count > 0)
			{
				txtMemo = footer.FindViewById<TextView>(Resource.Id.txt_memo);
				txtMemo.Text = core.lang("FOLLOW_RELATED_MEMO");				
				lvFamily.AddFooterView(footer, null, false);
			}
			
			btnAddFamily = FindViewById<Button>(Resource.Id.btn_add_relation);
			btnAddFamily.Text = core.lang("ADD_RELATION");
			btnAddFamily.Click += (object sender, EventArgs e) => {
				// Opens the add-relation screen when IsMaxRelatedUserCount is true; otherwise
				// shows the relation-limit message.
				if (model.IsMaxRelatedUserCount)
				{
					StartActivity(typeof(MoreFeaturesAddRelationActivity));
                }
                else {
                    this.showMessage(core.lang("MSG"), core.lang("RELATION_MAX_COUNT")); 
                }
			};
		}
        
        protected override void OnResume()
        {
            base.OnResume();
            RunOnUiThread(() =>
            {
                // Rebinding on each resume redraws every row from model.RelatedUser as it stands
                // now and resets the rows to the IsEdited=true icon.
                myAdapter = new DragAndReorderAdapter(this, model.RelatedUser);
                myAdapter.IsEdited = true;                
                lvFamily.Adapter = myAdapter;
                setEmptyVisible();

                if (model.RelatedUser.Count > 0)
                {
                    btnEdit.Visibility = (model.RelatedUser.Count > 0) ? ViewStates.Visible : ViewStates.Gone;
                    if (footer != null)
                    {
                        // Removing first means a repeated resume never attaches the footer twice.
                        lvFamily.RemoveFooterView(footer);
                        lvFamily.AddFooterView(footer, null, false);
                    }
                }
            });
        }

		protected override void OnDestroy()
		{
            // Views are disposed and their fields cleared before base.OnDestroy; txtMemo is null
            // when no footer memo was set up.
            txtTitle.Dispose();
			if (txtMemo != null)
			{
				txtMemo.Dispose();
			}

			btnEdit.Dispose();
			btnAddFamily.Dispose();
			btnBack.Dispose();
			lvFamily.Dispose();

			txtTitle = null;
			txtMemo = null;
			btnEdit = null;
			btnAddFamily = null;
			btnBack = null;
			lvFamily = null;

			base.OnDestroy();
		}

        private void setEmptyVisible()
        {
			// Posted through RunOnUiThread, so it can be called from any thread. With zero
			// relations the empty label shows; otherwise it is gone.
			RunOnUiThread(() =>
			{
				txtEmpty.Visibility = (model.RelatedUser.Count > 0) ? ViewStates.Gone : ViewStates.Visible;
			});
		}

        private void OnListviewDrag(object sender, View.DragEventArgs e)
		{
			ListView lv = sender as ListView;
			// Every drag stage is marked handled, which keeps the list receiving the later events
			// of the drag. Only Drop and Location act, and only on drags whose clip label is
			// "List", as set by OnListviewItemLongClick.
			switch (e.Event.Action)
			{
				case DragAction.Started:
					e.Handled = true;
					break;
				case DragAction.Entered:
					e.Handled = true;
					break;
				case DragAction.Exited:
					e.Handled = true;
					break;
				case DragAction.Drop:
					e.Handled = true;
					if (e.Event.ClipDescription.Label.Equals("List"))
					{
						// The dragged row's position travels as the clip text. PointToPosition
						// gives -1 when the drop point is on no row, and change treats that as the
						// last row. The footer's position equals the item count, so the check
						// below ignores a drop on it.
						int draggedItemPos = int.Parse(e.Event.ClipData.GetItemAt(0).Text);
						int x = (int)e.Event.GetX();
						int y = (int)e.Event.GetY();
						int itemPos = lv.PointToPosition(x, y);
						if (itemPos < myAdapter.Count && itemPos != draggedItemPos)
						{
							// change reorders the shared list in place, so model.RelatedUser
							// already holds the new order when it is sent. Only failures are
							// reported.
							myAdapter.change(draggedItemPos, itemPos);
							model.sortRelation(model.RelatedUser, new AppResultHandler()
							{
								Fail = (ex) =>
								{
									RunOnUiThread(() => {
										this.showErrorMessage(ex.ToString());
									});
								}
							});
						}
					}
					break;
				case DragAction.Location:
					e.Handled = true;

					if (e.Event.ClipDescription.Label.Equals("List"))
					{
						int x = (int)e.Event.GetX();
						int y = (int)e.Event.GetY();
						int itemPos = lv.PointToPosition(x, y);

						// scroll down
						if (itemPos == lv.LastVisiblePosition && lv.LastVisiblePosition < lv.Adapter.Count)
							lv.SmoothScrollToPosition(itemPos + 1);

						// scroll up
						if (itemPos == lv.FirstVisiblePosition && itemPos > 0)
							lv.SmoothScrollToPosition(itemPos - 1);

						// Hovering over the first row scrolls fully to the top.
						if (itemPos.Equals(0))
							lv.SmoothScrollToPosition(0);
					}
					break;
				case DragAction.Ended:
					e.Handled = true;
					break;
			}
		}

        private void OnListviewItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			View item = e.View;
			// The "List" label and the row position as text are what OnListviewDrag checks and
			// parses on drop.
			ClipData data = ClipData.NewPlainText("List", e.Position.ToString());
			MyDragShadowBuilder shadow = new MyDragShadowBuilder(item);
			item.StartDrag(data, shadow, null, 0);
		}

		/// <summary>
		/// Builds the drag image from a snapshot of the pressed row, drawn at the row's full size.
		/// </summary>
		class MyDragShadowBuilder : View.DragShadowBuilder
		{
			Drawable shadow;
			public MyDragShadowBuilder(View v) : base(v)
			{
				// Enabling the drawing cache lets DrawingCache return a bitmap of the row as it is
				// currently drawn.
				v.DrawingCacheEnabled = true;
				Bitmap b = v.DrawingCache;
				this.shadow = new BitmapDrawable(b);
			}

			public override void OnProvideShadowMetrics(Android.Graphics.Point size, Android.Graphics.Point touch)
			{
				int w = View.Width, h = View.Height;
				shadow.SetBounds(0, 0, w, h);
				size.Set(w, h);
				// Example: a 400 by 120 row gives a shadow of that size, held under the finger at
				// its centre, point 200,60.
				touch.Set(w / 2, h / 2);
			}

			public override void OnDrawShadow(Canvas canvas)
			{
				base.OnDrawShadow(canvas);
				shadow.Draw(canvas);
			}
		}
        
        private void OnListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        { 
            new AlertDialog.Builder(this)
                .SetMessage(core.lang("MSG_CHECK_REMOVE_RELATION"))
                .SetPositiveButton(core.lang("CONFIRM"), (b, d) =>
                {
					// The row position is read when the dialog is confirmed. On success that same
					// position is removed from the adapter, and so from model.RelatedUser, before
					// the empty label is refreshed.
					model.removeRelation(model.RelatedUser[e.Position].Hid, new AppResultHandler()
					{
						Success = (object result) => {
							this.RunOnUiThread(() => {							   
								myAdapter.remove(e.Position);
                                setEmptyVisible();
                            });
						},
                        Fail = (Exception ex) => {
                            this.RunOnUiThread(() => {
								this.showErrorMessage(ex.ToString());
                            });
                        }
                    });
                })
                .SetNegativeButton(core.lang("CANCEL"), (b, d) =>
                {
                })
                .Show();
        }
	}

	/// <summary>
	/// Presents a list of users without copying it: the IList passed in is read and changed in
	/// place, and each change calls NotifyDataSetChanged.
	/// </summary>
	public class DragAndReorderAdapter : BaseAdapter<User>
	{
		IList<User> _data;
		Activity _activity;

        TextView txtName;
        TextView txtRelation;

		/// <summary>
		/// Picks each row's icon: true shows the trash image, false the tag image. A row changes
		/// only when GetView runs for it again.
		/// </summary>
		public bool IsEdited;

		public DragAndReorderAdapter(Activity context, IList<User> data)
		{
			_data = data;
			_activity = context;
		}

        public override User this[int position]
        {
			get
            {
				return _data[position];
			}
		}

        public override int Count
        {
			get
            {
				return _data.Count();
			}
		}

        public override long GetItemId(int position)
        {
			// The id is the position, so ids follow the current order rather than staying with a
			// user.
			return position;
		}

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
			User user = _data[position];
			// A new row is inflated on every call and convertView is not reused. txtName and
			// txtRelation end up pointing at the most recently built row.
			View view = _activity.LayoutInflater.Inflate(Resource.Layout.bloodpressurelistrow2, null);
            ImageView avatar = view.FindViewById<ImageView>(Resource.Id.image_photo);
            AsyncLoadImageFromURL(avatar, user.AvatarURL);

			txtName = view.FindViewById<TextView>(Resource.Id.txt_user_name);
			txtName.Text = user.Profile["name"];

			txtRelation = view.FindViewById<TextView>(Resource.Id.relation);
			txtRelation.Text = user.Profile["relation"];

            ImageButton btnDelete = view.FindViewById<ImageButton>(Resource.Id.btnDelete);			
			int resourceID = (IsEdited) ? Resource.Drawable.trash : Resource.Drawable.tag;
			btnDelete.SetImageResource(resourceID);

            return view;
		}
        
		/// <summary>
		/// Moves the item at p1 to p2 by adjacent swaps, shifting the items between them by one,
		/// then renumbers Sort by index. Example with A,B,C,D: change(3,1) gives A,D,B,C and
		/// change(0,2) gives B,C,A,D. A p2 of -1 means the last position.
		/// </summary>
		public void change(int p1, int p2)
		{
			// Sort from low to high 
			// Swap if previous position is -1.
			p2 = ((p2 == -1) ? _data.Count - 1 : p2);
			if (p1 > p2)
			{
				for (int i = p1; i > p2; i--)
				{
					User swap = _data[i - 1];
					_data[i - 1] = _data[i];
					_data[i] = swap;
				}
			}
			else
			{
				// A single-item list has nowhere to move to, so the forward loop is skipped.
				if (_data.Count > 1)
				{
					for (int i = p1; i < p2; i++)
					{
						User swap = _data[i + 1];
						_data[i + 1] = _data[i];
						_data[i] = swap;
					}
				}
			}

			for (int i = 0, l = _data.Count; i < l; i++)
			{
				// Sort is rewritten for every item, starting at "0", so it always matches the list
				// order.
				_data[i].Sort = i.ToString(); 
			}

			NotifyDataSetChanged();
		}

		public void remove(int position)
		{
			_data.RemoveAt(position);
			NotifyDataSetChanged();
		}

        private void AsyncLoadImageFromURL(ImageView imageView, string imageURL)
		{
			// The default avatar is set before ImageDownloader is started with the URL for the
			// same view.
			ImageLoader.loadResources(_activity, imageView, Resource.Drawable.defaultheadcolor1);
			new ImageDownloader(imageView).Execute(imageURL);
		}
	}
}
