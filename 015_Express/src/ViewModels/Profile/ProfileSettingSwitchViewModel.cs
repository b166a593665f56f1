/*
 * Settings switch list items. The base class reads its on/off state from a supplied function, and
 * the generic subclass binds a selection command that passes a fixed parameter to an action set by
 * the caller.
 */
using System;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Services.Implementation;
using MvvmCross.ViewModels;

namespace Express.ViewModels.Profile
{
    public class ProfileSettingSwitchViewModel : ListItemViewModel
    {
        Func<bool> _enabledProvider;

        public Func<bool> EnabledProvider
        {
            get => _enabledProvider;
            set
            {
                _enabledProvider = value;
                // Enabled has no stored value, so replacing the provider is the only place a
                // change to it is announced.
                RaisePropertyChanged(() => Enabled);
            }
        }

        /// <summary>
        /// With no provider set, the switch reads as off.
        /// </summary>
        public bool Enabled => EnabledProvider?.Invoke() ?? false;
    }

    public class ProfileSettingSwitchViewModel<T> : ProfileSettingSwitchViewModel
    {
        public Action<T> SelectionAction;

        public T Parameter { get; }

        public ProfileSettingSwitchViewModel(T parameter) : base()
        {
            Parameter = parameter;

            // Selecting the item calls SelectionAction with Parameter, and nothing happens if no
            // action has been set.
            SelectionCommand = new MvvmCross.Commands.MvxCommand(OnSelection);
        }

        private void OnSelection()
        {
            SelectionAction?.Invoke(Parameter);
        }
    }
}
