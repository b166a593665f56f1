/*
 * Holds a shared default HUD time value of 2000.
 */
namespace Express.Services.Dialog
{
    public static class ProcessHUDConstants
    {
        public static readonly int DefaultHUDTime = 2000;
    }
}
