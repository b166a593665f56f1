// Stand-in for MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerView (MvvmCross 6.x): a RecyclerView with an
// MvxRecyclerAdapter; ItemsSource, ItemTemplateId / MvxItemTemplate, ItemTemplateSelector / MvxTemplateSelector and
// ItemClick/ItemLongClick are bindable.
using System;
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerAdapter())
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, new MvxRecyclerAdapter())
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, MvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            var selectorType = MvxAttributeHelpers.ReadTemplateSelectorType(attrs);
            adapter.ItemTemplateSelector = selectorType != null
                ? (IMvxTemplateSelector)Activator.CreateInstance(selectorType)
                : new MvxDefaultTemplateSelector(MvxAttributeHelpers.ReadListItemTemplateId(attrs));
            SetAdapter(adapter);
        }

        public new MvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as MvxRecyclerAdapter;
            // This stub only installs the new adapter, while the MvvmCross setter also carries the
            // old adapter's ItemsSource, template selector and click commands over to the new one.
            set => SetAdapter(value);
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateSelector?.ItemTemplateId ?? 0;
            set => Adapter.ItemTemplateSelector = new MvxDefaultTemplateSelector(value);
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => Adapter?.ItemTemplateSelector;
            set
            {
                Adapter.ItemTemplateSelector = value;
                Adapter.NotifyDataSetChanged();
            }
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }

        public ICommand ItemLongClick
        {
            get => Adapter?.ItemLongClick;
            set => Adapter.ItemLongClick = value;
        }
    }
}
