namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enumeration representing return type for certain callbacks.
    /// </summary>
    public enum ReturnType
    {
        /// <summary>
        /// The value returned is formated.
        /// </summary>
        Formatted = 1,

        
        /// <summary>
        /// The value returned is the value. Example: "010" instead of "Yes"
        /// </summary>
        Value,


        /// <summary>
        /// The raw value is returned.
        /// </summary>
        Raw
    }
}
