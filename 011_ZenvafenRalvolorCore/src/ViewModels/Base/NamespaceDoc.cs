namespace Zenvafen.Ralvolor.Core.ViewModels.Base
{
    // Named only in using directives (Droid BaseActivityView); no types of it are used.
    internal static class NamespaceDoc
    {
    }
}
