using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Express.Helpers;
using Express.Models;

using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace Express.ViewModels.MyJobs
{
    /// <summary>
    /// A super class model that defines base structure for shift item for the "Edit Hours" view.
    /// </summary>
    public abstract class EditShiftItemViewModel : ListItemViewModel
    {
        /// <summary>
        /// This is the identifier passed in by the factory. It is 0 for breaks created without an
        /// event.
        /// </summary>
        public int TimeCaptureId { get; }

        protected DateTime _shiftDate;

        MvxObservableCollection<ValidationResult> _validationResults;

        /// <summary>
        /// A collection that holds all validation results for the item. By default this property and all methods that
        /// compute validation checks are available to all item types; however, validations will depend on the implementation
        /// of the concrete type.
        /// </summary>
        public virtual MvxObservableCollection<ValidationResult> ValidationResults
        {
            get => _validationResults;
            // Replacing the collection raises the dependent properties. Changes made inside the
            // same collection do not go through this setter.
            set
            {
                _validationResults = value;

                // raise any relevant properties here when the validation collection changes
                RaisePropertiesOnValidationResultsChange();
            }
        }

        /// <summary>
        /// Used to raise any necessary property change notification whenever <see cref="ValidationResults"/> collection has changed.
        /// Override to provide or update any additional properties that need to be raised upon validation results update.
        /// </summary>
        protected virtual void RaisePropertiesOnValidationResultsChange()
        {
            RaisePropertyChanged(() => ValidationError);
            RaisePropertyChanged(() => IsValid);
            RaisePropertyChanged(() => IsFieldValid);
        }

        /// <summary>
        /// Messages from every failed result are joined one per line. The value is null when
        /// everything is valid.
        /// </summary>
        public string ValidationError => IsValid ? null : string.Join("\n", ValidationResults.Where(r => !r.IsValid).Select(r => r.Message));
        /// <summary>
        /// An empty collection counts as valid.
        /// </summary>
        public bool IsValid => ValidationResults.All(r => r.IsValid);

        /// <summary>
        /// A field validation that should return true if it is valid, false otherwise. This provides a flag that signals
        /// a UI responsible for showing a form validation the correct state of a form's field.
        /// </summary>
        /// <remarks>
        /// A <see cref="ValidationConverter"/> should be used for achieving the correct value's representation when used
        /// in view's object property binding.
        /// </remarks>
        public bool IsFieldValid => IsValid;

        /// <summary>
        /// A command used to activate a child view associated with a value used in the container item. It is set by
        /// the parent view model that holds the item.
        /// </summary>
        public ICommand ActivatePickerViewCommand { get; set; }

        /// <summary>
        /// Provides an internal [delegate] that allows shift item input fields to update the item's
        /// value without handling calendar date selection. These date fields are aware of what their
        /// calendar date value should be. The calendar date is different than the nullable date value of the field.
        /// </summary>
        public Action<DateTime> UpdateDateSelector { get; set; }
        
        /// <summary>
        /// Provides an internal [delegate] that allows shift item input fields to acquire value of the item
        /// without handling calendar date selection. These date fields are aware of what their
        /// calendar date value should be. The calendar date is different than the nullable date value of the field.
        /// </summary>
        public Func<DateTime?> GetDateSelector { get; set; }

        protected EditShiftItemViewModel(DateTime shiftDate, int timeCaptureId)
        {
            TimeCaptureId = timeCaptureId;

            _shiftDate = shiftDate;

            // The collection is created in the constructor so that IsValid and ValidationError
            // never see null.
            ValidationResults = new MvxObservableCollection<ValidationResult>();
        }

        /// <summary>
        /// Constructs a date time field value whether or not one of its base "calendar" date time value is provided.
        /// </summary>
        public DateTime? SetDateTime(DateTime? dateTime)
        {
            // A null input is passed back unchanged, which keeps empty fields empty.
            if (dateTime is null)
            {
                RaisePropertyChanged(() => ValidationError);
                return dateTime;
            }

            // To simplify things, zero out the seconds out.
            var withoutSeconds = new DateTime(dateTime.Value.Year, dateTime.Value.Month, dateTime.Value.Day, dateTime.Value.Hour, dateTime.Value.Minute, 0);
            RaisePropertyChanged(() => ValidationError);

            return withoutSeconds;
        }
    }
}
