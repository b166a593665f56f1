/*
 * Carries the placement of one contextual help element: the owning view, an X/Y position, its text
 * and an upside-down flag. The constructors chain, so each one sets ParentView first; Text can
 * only be set through its property.
 */
namespace Express.Services.ContextualHelp.Impl
{
    public class ContextualHelpElementData
    {
        public object ParentView { get; set; }
        public int PositionX { get; set; }
        public int PositionY { get; set; }
        public string Text { get; set; }
        public bool UpsideDown { get; set; }

        public ContextualHelpElementData(object parentView)
        {
            ParentView = parentView;
        }

        public ContextualHelpElementData(object parentView, int positionX, int positionY) : this(parentView)
        {
            PositionX = positionX;
            PositionY = positionY;
        }

        public ContextualHelpElementData(object parentView, int positionX, int positionY, bool upsideDown) : this(parentView, positionX, positionY)
        {
            UpsideDown = upsideDown;
        }
    }
}
