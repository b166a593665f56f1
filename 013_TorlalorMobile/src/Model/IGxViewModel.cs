/*
 * Lets an internal view model receive text messages to parse.
 */
namespace Torlalor.Mobile.Model
{
    internal interface IGxViewModel
    {
        void ParseMessage(string message);
    }
}
