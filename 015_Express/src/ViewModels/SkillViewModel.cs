/*
 * Wraps one skill record for editing and display. Assigning Skill copies its level, years and
 * description into bindable properties, and those properties feed the derived texts: the years
 * label and the star summary. The three commands do no work of their own. Each hands this instance
 * to a callback the owner sets (SaveAction, RemoveAction, CheckAction), and does nothing while
 * that callback is null. Edits to the bindable properties are not written back to the ISkill, so
 * owners read SkillLevel, Experience and SkillName from the view model.
 */
using Express.Resources;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Extensions;
using Express.MobileApi.Dto.Interfaces.Dictionaries;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Express.ViewModels
{
    public class SkillViewModel : MvxViewModel
    {
        private ISkill _skill;
        /// <summary>
        /// This is a plain field rather than a property, so changing it raises no change
        /// notification.
        /// </summary>
        public bool Removable = true;
        private bool _selected;
        private bool _saved;
        private int _experience;
        private int _skillLevel;
        private string _skillName;

        public SkillViewModel()
        {
            SaveCommand = new MvxAsyncCommand(DoSave);
            RemoveCommand = new MvxAsyncCommand(DoRemove);
            CheckCommand = new MvxCommand(DoCheckbox);
        }

        public ISkill Skill
        {
            get => _skill;
            set
            {
                _skill = value;
                // Each of these three setters raises its own change notification before Skill
                // itself is raised.
                SkillLevel = _skill.Level;
                Experience = _skill.YearsOfExperience;
                SkillName = _skill.Description;
                RaisePropertyChanged(() => Skill);
            }
        }

        public bool IsApplyFlow { get; set; }

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        public bool Saved
        {
            get => _saved;
            set => SetProperty(ref _saved, value);
        }

        public int Experience
        {
            get => _experience;
            set
            {
                SetProperty(ref _experience, value);
                // CurrentYearsOfExperienceText is computed from Experience, so it has to be raised
                // by hand when Experience changes.
                RaisePropertyChanged(() => CurrentYearsOfExperienceText);
            }
        }

        /// <summary>
        /// Exposes SkillLevel as a float for controls bound to a float value. The setter rounds up,
        /// so 2.1 gives 3 and 3.0 stays 3.
        /// </summary>
        public float FloatSkill
        {
            get => SkillLevel;
            set
            {
                SkillLevel = (int) Math.Ceiling(value);
                // SkillLevel's SetProperty notifies only SkillLevel, so FloatSkill must be raised
                // separately.
                RaisePropertyChanged(() => FloatSkill);
            }
        }

        public int SkillLevel
        {
            get => _skillLevel;
            set => SetProperty(ref _skillLevel, value);
        }

        public string SkillName
        {
            get => _skillName;
            set => SetProperty(ref _skillName, value);
        }

        public ICommand SaveCommand { get; }
        public ICommand RemoveCommand { get; }
        public ICommand CheckCommand { get; }
        public Func<SkillViewModel, Task> SaveAction { get; set; }
        public Func<SkillViewModel, Task> RemoveAction { get; set; }
        public Action<SkillViewModel> CheckAction { get; set; }

        private async Task DoSave()
        {
            // Saving is skipped when no callback is set or when IsNullOrEmpty flags the name.
            if (SaveAction != null && !SkillName.IsNullOrEmpty())
            {
                await SaveAction.Invoke(this);
            }
        }

        private async Task DoRemove()
        {
            if (RemoveAction != null)
            {
                await RemoveAction.Invoke(this);
            }
        }

        private void DoCheckbox()
        {
            if (CheckAction != null)
            {
                // The toggle happens before the callback runs, so the callback sees the new state.
                // With no callback, the checkbox does not toggle at all.
                Selected = !Selected;
                CheckAction.Invoke(this);
            }
        }

        public string SkillLevelText => General.SkillLevel;
        public string OptionalText => General.Optional;
        public string NoviceText => General.Novice;
        public string ExpertText => General.Expert;
        public string YearsOfExperienceText => General.YearsOfExperience;

        public string CurrentYearsOfExperienceText
        {
            get
            {
                // Maps 0 to LessThanYear, 1 to "1 Year" and 10 to MoreThanTenYears. Every other
                // value, including values above 10, uses the plural form, so 5 gives "5 Years" and
                // 12 gives "12 Years".
                switch (Experience)
                {
                    case 0:
                        return General.LessThanYear;
                    case 1:
                        return $"{Experience} {General.Year}";
                    case 10:
                        return General.MoreThanTenYears;
                    default:
                        return $"{Experience} {General.Years}";
                }
            }
        }

        public string LessThanYearText => General.LessThanYear;
        public string MoreThanTenYearsText => General.MoreThanTenYears;
        public string SaveText => General.Save;

        public string SkillSummary
        {
            get
            {
                // A level of 0 or less adds no star prefix. Level 1 with 4 years gives "1 Star | 4
                // Years", and level 3 gives "3 Stars | 4 Years".
                var summary = "";
                if (SkillLevel == 1)
                {
                    summary = $"{SkillLevel} {General.Star} | ";
                }
                if (SkillLevel > 1)
                {
                    summary = $"{SkillLevel} {General.Stars} | ";
                }
                return summary + CurrentYearsOfExperienceText;
            }
        }
    }
}
