/*
 * Keyboard layouts that IPasswordDialog.KeyboardType selects: Qwerty or Number.
 */
namespace Express.Interfaces.Dialog
{
    public enum SoftKeyboardType
    {
        Qwerty,
        Number
    }
}
