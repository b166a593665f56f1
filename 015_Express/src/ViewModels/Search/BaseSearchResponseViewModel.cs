/*
 * Wraps one search result of type T with its distance, a selection flag and a usage mode, for
 * binding in a search list. The additional-button command flips Selected and then hands the new
 * value to the supplied checkbox callback, so the callback sees the state after the flip.
 * Coordinates, Title and Score are virtual so subclasses can supply them.
 */
using System;
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Resources;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Express.ViewModels.Search
{
    public class BaseSearchResponseViewModel<T> : MvxNotifyPropertyChanged, ISearchResponseViewModel
    {
        private bool _selected;

        public T Response { get; }

        public DistanceWithSource Distance { get; }

        public Action<bool> CheckboxAction { get; }
        public IMvxCommand AdditionalButtonCommand { get; }

        public virtual ICoordinates Coordinates { get; }
        public virtual string Title { get; }
        public virtual double Score { get; private set; }
        public SearchResponseViewModelUsage Usage { get; }

        public bool IsInSearchMode => Usage == SearchResponseViewModelUsage.ForSearch;

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        public BaseSearchResponseViewModel(T response, DistanceWithSource distance, Action<bool> action, SearchResponseViewModelUsage usage, bool selected = false)
        {
            Response = response;
            CheckboxAction = action;
            // Goes through the property so SetProperty raises a change notification, but the
            // checkbox callback is not invoked for this initial value.
            Selected = selected;
            AdditionalButtonCommand = new MvxCommand(SelectHandler);
            Distance = distance;
            Usage = usage;
        }

        private void SelectHandler()
        {
            Selected = !Selected;
            // The callback gets the already flipped value, for example false becomes true and true
            // is passed; a null action given to the constructor makes this call throw.
            CheckboxAction.Invoke(Selected);
        }

        protected string GetTranslation(string key)
        {
            // Looks up the key in the General resources under General.Culture; ResourceManager
            // returns null for a key it does not hold.
            return General.ResourceManager.GetString(key, General.Culture);
        }
    }
}
