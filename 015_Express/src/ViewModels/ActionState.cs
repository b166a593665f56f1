/*
 * Marks an item's action as saving, removing or applied.
 */
namespace Express.ViewModels
{
    public enum ActionState
    {
        Saving,
        Removing,
        Applied
    }
}
