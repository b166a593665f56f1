/*
 * Declares the sort fields and the sources a search keyword can come from.
 */
namespace Express.MobileApi.Dto.Jobs.Params
{
  public enum OrderField
  {
    Distance = 1,
    Title = 2
  }

  public enum KeywordSource {
    User = 1,
    AutoSuggestion = 2,
  }
}
