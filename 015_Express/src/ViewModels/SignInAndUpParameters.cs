/*
 * Sign-in and sign-up parameters that add only a shared request-code string to
 * BaseSignInAndUpParameters.
 */
using Express.Messages.Parameters;

namespace Express.ViewModels
{
    public class SignInAndUpParameters : BaseSignInAndUpParameters
    {
        public SignInAndUpParameters() : base()
        {
        }

        public static readonly string SignUpRequestCode = "SignInAndUpRequestCode";
    }

}
