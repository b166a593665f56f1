namespace Zenvafen.Ralvolor.Core.Exceptions
{
    // Named only in using directives (TestViewModel); no types of it are used.
    internal static class NamespaceDoc
    {
    }
}
