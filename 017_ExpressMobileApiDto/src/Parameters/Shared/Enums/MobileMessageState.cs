/*
 * Message states New, Read and Submitted, with the same numbers as NotificationStatus.
 */
namespace Express.MobileApi.Dto.Parameters.Shared.Enums
{
  public enum MobileMessageState
  {
    New = 1,
    Read = 2,
    Submitted = 3
  }
}
