/*
 * Wraps a category from the Xvds library in an observable model that exposes its description and
 * takes its equality from the wrapped category.
 */
using Dorvodor.Xvds;
using GalaSoft.MvvmLight;

namespace Torlalor.Mobile.Model
{
    public class CategoryModel : ObservableObject
    {
        public CategoryModel(IXvdsCategory category)
        {
            XvdsCategory = category;
        }

        public IXvdsCategory XvdsCategory
        {
            get;
        }

        public string Description
        {
            get
            {
                return XvdsCategory.Description;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as CategoryModel;
            if(other == null)
            {
                return false;
            }

			// Both wrapped categories must be XvdsCategory instances, or these casts throw
			// InvalidCastException; the result is whatever the == operator on XvdsCategory
			// returns.
			var thisCategory = (XvdsCategory) XvdsCategory;
			var otherCategory = (XvdsCategory) other.XvdsCategory;
            return thisCategory == otherCategory;
        }

        public override int GetHashCode()
        {
            return XvdsCategory.GetHashCode();
        }
    }
}
