/*
 * Declares sending a file path by email, plus a boolean success flag.
 */
namespace Zenvafen.Ralvolor.Core.Helpers
{
       public interface ISendEmailHelper
       {
              bool IsSendMailSuccessfully { get; }

              void SendEmail(string filePath, string title, string toEmail);
       }
}
