namespace galratro.application
{
    /// <summary>
    /// Login outcomes; members without explicit values are numbered from zero in declared order, so
    /// reordering changes stored numbers.
    /// </summary>
    public enum LoginState
    {
        NotLoginYet,
        LogOut,
        ActivationFail,
        AccountDeleted,
        PurposeNotAvailable,
        LoginSuccessful,
        Failed,
        // the state 005 routes to MainActivity (SplashActivity, LoginActivity); nothing in the core sets it yet
        Arrived
    }
}
