namespace Zenvafen.Ralvolor.Core.Models
{
    // Named only in using directives (Droid Setup); no types of it are used.
    internal static class NamespaceDoc
    {
    }
}
