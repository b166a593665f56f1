/*
 * Adds an icon and a teaser to a list item. The teaser length limit defaults to 100 unless the
 * owner sets another value.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Express.ViewModels
{
    public class SweepstakeListItemViewModel : ListItemViewModel
    {
        protected const int DefaultTeaserMaxLength = 100;
        public string Icon { get; set; }
        public string Teaser { get; set; }
        public int TeaserMaxLength { get; set; } = DefaultTeaserMaxLength;
    }
}
