/*
 * Holds three image strings for an office: background, banner and profile.
 */
namespace Express.MobileApi.Dto.Interfaces.Office
{
  public interface IOfficeImages
  {
    string Background { get; }
    string Banner { get; }
    string Profile { get; }
  }
}
