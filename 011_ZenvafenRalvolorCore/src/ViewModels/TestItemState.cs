/*
 * Marks a test item as None, Focused or Marked; None is the default.
 */
namespace Zenvafen.Ralvolor.Core.ViewModels
{
	public enum TestItemState
	{
		None,
		Focused,
		Marked,
	}
}
