namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enum to indicate the registration status corresponding to one or all xVDS modules.
    /// </summary>
    public enum RegistrationStatus : short
    {
        /// <summary>
        /// Unknown is -1, outside the 0 to 4 range of license states, so a check for "any known
        /// state" can test for a value of 0 or more. The underlying type is short.
        /// </summary>
        Unknown = -1,


        /// <summary>
        /// The evaluation license is valid.
        /// </summary>
        Evaluation = 0,


        /// <summary>
        /// A full license is registered.
        /// </summary>
        Registered = 1,


        /// <summary>
        /// A full license is registered but the application is not installed.
        /// </summary>
        DormantRegistered = 2,


        /// <summary>
        /// Only a dormant license is registered.
        /// </summary>
        Dormant = 3,


        /// <summary>
        /// The application is not installed, we only have a dormant license.
        /// </summary>
        NotInstalled = 4,
    }
}
