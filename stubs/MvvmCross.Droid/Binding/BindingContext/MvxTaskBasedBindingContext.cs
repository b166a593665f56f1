// Stand-in for MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext (MvvmCross 6.x): a binding context (the
// background-task variant binds inline here).
namespace MvvmCross.Binding.BindingContext
{
    public class MvxTaskBasedBindingContext : MvxBindingContext
    {
        public MvxTaskBasedBindingContext()
        {
        }

        public MvxTaskBasedBindingContext(object dataContext) : base(dataContext)
        {
        }
    }
}
