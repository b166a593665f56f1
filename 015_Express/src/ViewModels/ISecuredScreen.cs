namespace Express.ViewModels
{
    /// <summary>
    /// Marks a screen that asks for re-authentication when entered.
    /// </summary>
    public interface ISecuredScreen
    {
    }
}
