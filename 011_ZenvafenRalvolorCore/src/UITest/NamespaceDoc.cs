namespace Zenvafen.Ralvolor.Core.UITest.Droid
{
    // Named only in using directives (Droid Setup, Splash, AboutView); no types of it are used.
    internal static class NamespaceDoc
    {
    }
}
