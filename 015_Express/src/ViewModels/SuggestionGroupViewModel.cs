/*
 * Plain container that pairs a group name with its suggestion items.
 */
using System.Collections.Generic;

namespace Express.ViewModels
{
    public class SuggestionGroupViewModel
    {
        public string Name { get; set; }

        public IList<SuggestionViewModel> Suggestions { get; set; }
    }
}
