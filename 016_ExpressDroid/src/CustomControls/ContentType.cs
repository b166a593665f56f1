/*
 * Lists which content a custom control holds: header, edit, or both.
 */
namespace Express.Droid.CustomControls
{
    public enum ContentType
    {
        HeaderContent, EditContent, BothContents
    }
}
