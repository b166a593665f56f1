/*
 * Holds two shared string keys, StyleOverride and Source, as read-only fields.
 */
namespace Express.Presentation
{
    public static class PresentationInfo
    {
        public static readonly string StyleOverride = "StyleOverride";
        public static readonly string Source = "Source";
    }
}
