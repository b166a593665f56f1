// Stand-in for MvvmCross.Base.IMvxDataConsumer (MvvmCross 6.x): something with a data context.
namespace MvvmCross.Base
{
    public interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }
}
