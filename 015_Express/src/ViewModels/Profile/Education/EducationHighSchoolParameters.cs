/*
 * Dialog parameters for the high school screen, holding only the request code that tags the result
 * the screen passes back when it closes.
 */
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Dialog.Parameters;
namespace Express.ViewModels.Profile.Education
{
    public class EducationHighSchoolParameters : BaseDialogToHideParameters
    {
        public const string EducationHighSchoolRequestCode = nameof(EducationHighSchoolRequestCode);

        public EducationHighSchoolParameters()
        {

        }
    }
}
