namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enumeration representing the unit type.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Metric unit type.
        /// </summary>
        Metric = 0,


        /// <summary>
        /// English unit type.
        /// </summary>
        English,


        /// <summary>
        /// Alternate unit type
        /// </summary>
        Alternate,


        /// <summary>
        /// Raw unit type - no conversions are processed.
        /// </summary>
        Raw
    }
}
