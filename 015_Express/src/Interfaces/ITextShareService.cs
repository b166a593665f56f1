/*
 * Shares text with a title and a separate popup title.
 */
namespace Express.Interfaces
{
    public interface ITextShareService
    {
        void Share(string shareTitle, string shareText, string popupTitle);
    }
}
