// Stand-in for MvvmCross.Localization.IMvxLanguageBinder (MvvmCross 6.x): text lookup by key for bindings.
namespace MvvmCross.Localization
{
    public interface IMvxLanguageBinder
    {
        string GetText(string entryKey);

        string GetText(string entryKey, params object[] args);
    }
}
