namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// CAN maps handed to the cmlnr32 translator.
    /// </summary>
    internal static class CanEmap
    {
        /// <summary>
        /// The map for the Chameleon translator. Its content is not part of this code, so the
        /// translator is given an empty map.
        /// </summary>
        public const string Chameleon = "";
    }
}
