/*
 * Reports the positions, as ContextualHelpElementData, of six listings elements that contextual
 * help points at.
 */
using Express.Services.ContextualHelp.Impl;
namespace Express.Services.ContextualHelp
{
    public interface IListingsContextualViewModel : IContextualHelpViewModel
    {
        ContextualHelpElementData GetKeywordsPosition();
        ContextualHelpElementData GetListingPosition();
        ContextualHelpElementData GetJobClusterPosition();
        ContextualHelpElementData GetOfficeClusterPosition();
        ContextualHelpElementData GetRowPosition();
        /// <summary>
        /// Each getter matches one listings member of ContextualHelpElementType.
        /// </summary>
        ContextualHelpElementData GetCirclePosition();
    }
}
