/*
 * Two contact channels; with no zero member, a default 0 matches no name.
 */
namespace Express.MobileApi.Dto.Parameters.Activity.Enums
{
    public enum Channel
    {
      Phone = 1,
      Email = 2
    }
}
