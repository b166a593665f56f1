// Stand-in for MvvmCross.Platforms.Android.Binding.Views.MvxLinearLayout (MvvmCross 6.x): a LinearLayout whose children
// are ItemsSource's items, each inflated from ItemTemplateId and bound to its item; ItemClick runs with the item.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxLinearLayout : LinearLayout
    {
        private IEnumerable _itemsSource;

        public MvxLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(attrs);
        }

        public int ItemTemplateId { get; set; }

        public ICommand ItemClick { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                MvxItemsSource.Set(ref _itemsSource, value, OnCollectionChanged);
                Refill();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) =>
            global::Android.Runtime.ActivityThread.RunOnUi(Refill);

        /// <summary>
        /// Unlike MvvmCross, which adds, removes or moves only the children that changed, this stub
        /// removes every child and inflates all items again on each ItemsSource set or collection
        /// change, and shows no children while ItemTemplateId is 0.
        /// </summary>
        private void Refill()
        {
            RemoveAllViews();
            if (_itemsSource == null || ItemTemplateId == 0)
                return;
            foreach (var item in _itemsSource.Cast<object>().ToList())
            {
                var bindingContext = new MvxAndroidBindingContext(Context, Context as IMvxLayoutInflaterHolder, item);
                var child = bindingContext.BindingInflate(ItemTemplateId, this, false);
                var captured = item;
                child.Click += (s, e) =>
                {
                    if (ItemClick != null && ItemClick.CanExecute(captured))
                        ItemClick.Execute(captured);
                };
                AddView(child);
            }
        }
    }
}
