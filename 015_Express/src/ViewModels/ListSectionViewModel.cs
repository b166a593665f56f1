/*
 * Groups list rows under a section title; Items starts as an empty list.
 */
using System.Collections.Generic;

namespace Express.ViewModels
{
    public class ListSectionViewModel
    {
        public string Title { get; set; }
        public IList<ListItemViewModel> Items { get; set; } = new List<ListItemViewModel>();
    }
}
