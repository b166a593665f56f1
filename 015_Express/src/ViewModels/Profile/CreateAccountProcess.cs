namespace Express.ViewModels.Profile
{
    /// <summary>
    /// States of the process of creating a new user account
    /// </summary>
    public static class CreateAccountProcess
    {
        /// <summary>
        /// The current state of the create account process
        /// </summary>
        public static CreateAccountProcessStatus CreateAccountProcessStatus { get; set; }

        /// <summary>
        /// In the retype password step the user name has not appeared on the screen
        /// (When the app is re-started while the user is creating his account,
        /// the state machine can not move the screen to the retype password screen so the 
        /// user name is still empty). So we need to store the user name in a temporary placeholder
        /// just to make sure that the user can continue creating his account after app restart.
        /// </summary>
        public static string UserName { get; set; }

        /// <summary>
        /// In the retype password step the password has not appeared on the screen
        /// (When the app is re-started while the user is creating his account,
        /// the state machine can not move the screen to the retype password screen so the 
        /// password is still empty). So we need to store the password in a temporary placeholder
        /// just to make sure that the user can continue creating his account after app restart.
        /// </summary>
        public static string Password { get; set; }

        /// <summary>
        /// Returns the flow to its first step. Only the password is cleared, and UserName keeps its
        /// stored value. This state is static, so the reset affects every screen that reads it.
        /// </summary>
        public static void ResetCreateAccountProcess()
        {
            CreateAccountProcessStatus = CreateAccountProcessStatus.Start;
            // Set to an empty string rather than null, so anything reading it after a reset gets
            // an empty value.
            Password = string.Empty;
        }
    }
}
