/*
 * Wraps a list entry as a selectable item holding an id, a display name and its source object,
 * with change notifications raised when Selected changes.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Videos;

using MvvmCross.ViewModels;

namespace Express.ViewModels.Profile
{
    public class ListItemValueViewModel : MvxViewModel
    {
        private bool _selected;

        public int Id { get; set; }

        public string Name { get; set; }

        public object Model { get; set; }

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        /// <summary>
        /// Constructs ListItem ViewModel from IListItem Model.
        /// </summary>
        public ListItemValueViewModel(object referralSource)
        {
            // IListItem is checked first, so an object implementing both interfaces takes its Id
            // and Name from IListItem; any other object gives Id 0, an empty Name and a null
            // Model.
            if (referralSource is IListItem)
            {
                Id = (referralSource as IListItem).Id;
                Name = (referralSource as IListItem).Name;
                Model = referralSource;
            }
            else if (referralSource is IVideoVersions)
            {
                Id = (referralSource as IVideoVersions).ResourceVersionId;
                Name = (referralSource as IVideoVersions).Description;
                Model = referralSource;
            }
            else
            {
                Id = 0;
                Name = "";
            }
        }

        public ListItemValueViewModel(int id, string name) : this(id, name, null) { }

        public ListItemValueViewModel(int id, string name, object model)
        {
            Id = id;
            Name = name;
            Model = model;
        }

        /// <summary>
        /// Returning Name lets controls that show items through ToString display the name.
        /// </summary>
        public override string ToString() => Name;
    }
}
