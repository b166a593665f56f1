/*
 * Exposes two read-only style names, Child and Modal, as shared strings.
 */
namespace Express.Presentation
{
    public static class PresentationStyle
    {
        public static readonly string Child = "Child";
        public static readonly string Modal = "Modal";
    }
}
