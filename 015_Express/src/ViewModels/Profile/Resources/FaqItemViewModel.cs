/*
 * FaqItemViewModel is the plain shape of one FAQ entry read from JSON, with IsExpanded excluded
 * from serialization. UiFaqItemViewModel copies an entry's id, question and answer, and adds an
 * expand command that flips IsExpanded and then calls the supplied update callback with itself.
 */
using System;
using Newtonsoft.Json;
using System.Windows.Input;
using MvvmCross.Commands;
using Express.Services.Support;
using Express.CustomAttributes;
using Express.Services.Dialog.Parameters;
using MvvmCross.Navigation;
using Serilog;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using MvvmCross.ViewModels;

namespace Express.ViewModels.Profile.Resources
{
    public class UiFaqItemViewModel : FaqItemViewModel
    {
        public UiFaqItemViewModel(FaqItemViewModel item, Action<UiFaqItemViewModel> update)
        {
            Id = item.Id;
            Question = item.Question;
            Answer = item.Answer;

            UpdateAction = update;
            ExpandCommand = new MvxCommand(Expand);
        }

        private void Expand()
        {
            IsExpanded = !IsExpanded;
            // The callback runs after the flip, so it sees the new expanded state; UpdateAction
            // must be set before the command runs.
            UpdateAction(this);
        }

        public Action<UiFaqItemViewModel> UpdateAction { get; set; }

        public ICommand ExpandCommand { get; set; }
    }

    public class FaqItemViewModel
    {
        public int Id { get; set; }

        public string Question { get; set; }

        public string Answer { get; set; }

        [JsonIgnore]
        public bool IsExpanded { get; set; }
    }
}
