/*
 * Account contact fields: first and last name, email, phone and an integer country code.
 */
namespace Express.MobileApi.Dto.Parameters.Account
{
  public interface IAccountModel
  {
    string FirstName { get; set; }

    string LastName { get; set; }

    string Email { get; set; }

    string Phone { get; set; }

    int CountryCode { get; set; }
  }
}
