/*
 * Lists the five input kinds a custom edit text control can take.
 */
namespace Express.Droid.CustomControls
{
    public enum EditTextInputType
    {
        Text,
        NumberDecimal,
        Phone,
        Password,
        TextDone
    }
}
