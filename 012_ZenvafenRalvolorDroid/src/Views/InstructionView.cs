/*
 * Shows a ten-page swipeable instruction guide. `InstrImageList` finds the drawables instr1 to
 * instr10 by name, and `InstrAdapter` builds each page on demand. Each page has an image area with
 * an optional header image above a localized text block. A `CirclePageIndicator` is attached to
 * the `ViewPager` to mark the current page.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zenvafen.Ralvolor.Core;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Droid.Views.Base;
using Zenvafen.Ralvolor.Droid.Controls;
using Zenvafen.Ralvolor.Droid.Helpers;
using Cirrious.MvvmCross.Binding.BindingContext;
using Zenvafen.Ralvolor.Core.Helpers;
using Android.Graphics;
using Android.Support.V4.View;
using Java.Lang;
using Android.Support.V4.Content;
using Android.Content.Res;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Zenvafen.Ralvolor.Droid.Views
{
    /// <summary>
    /// Portrait-only instruction screen.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class InstructionView : BaseActivityView
    {
        /// <summary>
        /// The page image lists, created in `OnCreate` and handed to the adapter.
        /// </summary>
        InstrImageList instrImageList;
        NotificationImageList notificationImageList;

        /// <summary>
        /// Public indicator field; it is typed as `PageIndicator` but holds a
        /// `CirclePageIndicator`.
        /// </summary>
        public PageIndicator mIndicator;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // Sets the content view here, so `pager` and `indicator` can be found right after.
            SetContentView(Resource.Layout.InstructionView);
            var viewpager = FindViewById<ViewPager>(Resource.Id.pager);
            instrImageList = new InstrImageList();
            notificationImageList = new NotificationImageList();
            viewpager.Adapter = new InstrAdapter(this, instrImageList, notificationImageList);
            mIndicator = FindViewById<Zenvafen.Ralvolor.Droid.Controls.CirclePageIndicator>(Resource.Id.indicator);
            // The indicator must be linked to the pager before selecting page 0.
            mIndicator.SetViewPager(viewpager);
            mIndicator.SetCurrentItem(0);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

		protected override int LayoutId
        {
            get { return Resource.Layout.InstructionView; }
        }

        /// <summary>
        /// Empty: all view setup happens in `OnCreate`.
        /// </summary>
        protected override void InitView()
        {
        }

        /// <summary>
        /// Binds the view to `InstructionViewModel` without any property bindings.
        /// </summary>
        protected override void CreateBinding()
        {
            var set = this.CreateBindingSet<InstructionView, InstructionViewModel>();

            set.Bind(this);

            set.Apply();
        }
    }
}

namespace Zenvafen.Ralvolor.Droid
{
    public class InstrImageList
    {
        // drawableにinstr1～10.jpgを置く必要あり
        public InstrImageList()
        {
            // Builds names "instr1" to "instr10" from i = 0 to 9. Android's `GetIdentifier`
            // returns 0 for a name with no matching drawable.
            for (int i=0; i < 10; i++)
            {
                instrId[i] = Application.Context.Resources.GetIdentifier("instr" + (i+1).ToString(), "drawable", Application.Context.PackageName);
            }
            // `instrId` is static, so every instance shares one array, and each construction
            // refills it.
            InstrImages = instrId;
        }
        private int[] InstrImages;
        private static int[] instrId = new int[10];

		/// <summary>
		/// Valid indices are 0 to 9; other values throw.
		/// </summary>
		public int this[int i]
		{
			get { return InstrImages[i]; }
		}

		/// <summary>
		/// Always 10, the length of the shared array.
		/// </summary>
		public int NumInstr
		{
			get { return InstrImages.Length; }
		}
	}

    /// <summary>
    /// Pager adapter that builds each instruction page in code and returns the page layout itself
    /// as the key object.
    /// </summary>
    class InstrAdapter : PagerAdapter
    {
        private Context context;
        public InstrImageList instrImageList;
        public NotificationImageList notificationImageList;

        public InstrAdapter(Context context, InstrImageList instrImageList, NotificationImageList notificationImageList)
        {
            this.context = context;
            this.instrImageList = instrImageList;
            this.notificationImageList = notificationImageList;
        }

        /// <summary>
        /// One page per instruction image, so 10 pages.
        /// </summary>
        public override int Count
        {
            get { return instrImageList.NumInstr; }
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            var instrImageView = new ImageView(context);
            var notificationImageView = new ImageView(context);
            var textView = new TextView(context);
            
            // ヘッダー画像
            notificationImageView.SetImageResource(notificationImageList[(position == 2 || position == 8) ? 0 : 1]); 
            // The header is one eighth of the screen width wide; for example, 1080 px gives 135
            // px.
            var notifyImgLp = new LinearLayout.LayoutParams((int)(ResolutionHelper.Width / 8f), LinearLayout.LayoutParams.WrapContent);
            notifyImgLp.Weight = 1;
            notificationImageView.LayoutParameters = notifyImgLp;
            // The header shows only on positions 2, 8 and 9. Positions 2 and 8 use notification
            // image 0 and position 9 uses image 1.
            notificationImageView.Visibility = (position == 2 || position == 8 || position == 9) ? ViewStates.Visible : ViewStates.Invisible;
            notificationImageView.SetScaleType(ImageView.ScaleType.FitStart);

            // 説明画像
            instrImageView.SetImageResource(instrImageList[position]);
            var layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.WrapContent);
            layoutParams.Weight = 5;
            instrImageView.LayoutParameters = layoutParams;

            var instImg = new RelativeLayout(context);
            // Height 0 with weight 3 against the text's weight 1 gives the image area 3/4 of the
            // page height and the text 1/4.
            var instImgLp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,0);
            instImgLp.Weight = 3;
            instImg.LayoutParameters = instImgLp;

            instImg.AddView(notificationImageView);
            // Added after the header, so the instruction image draws over it where they overlap.
            instImg.AddView(instrImageView);

            // 最下段に表示する説明文
            var layout = new LinearLayout(context);
            layout.Orientation = Android.Widget.Orientation.Vertical;
            layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ColorStateList color = ContextCompat.GetColorStateList(context, Resource.Color.warning_txt);
            textView.SetTextColor(color);
            textView.Gravity = GravityFlags.Center;
            textView.TextSize = 18f;
            textView.SetTypeface(null, TypefaceStyle.Bold);
            // The text key follows the 1-based page number, so position 0 reads "ContentInstr1".
            textView.Text = StringHelper.FormatWithNewLine(Localizer.GetText(string.Format("ContentInstr{0}", position+1)));
            var contentText = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0);
            contentText.Weight = 1f;

            textView.LayoutParameters = contentText;

            var viewPager = container.JavaCast<ViewPager>();

            layout.AddView(instImg);
            layout.AddView(textView);

            // The page is added to the pager and returned as its own key, which `IsViewFromObject`
            // compares by reference.
            viewPager.AddView(layout);
                        
            return layout;
        }

        public override void DestroyItem(View container, int position, Java.Lang.Object view)
        {
            var viewPager = container.JavaCast<ViewPager>();
            // Removes the same layout that `InstantiateItem` returned for this position.
            viewPager.RemoveView(view as View);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return view == obj;
        }
    }
}
