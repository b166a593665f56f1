/*
 * Builds the ordered list of section view models for a job's details. A shift-details section
 * always comes first. After it comes one simple content section for each assignment detail that
 * has content, sorted by its Order value.
 */
using System.Collections.Generic;
using System.Linq;
using Express.Extensions;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.Resources;
using MvvmCross.ViewModels;

namespace Express.ViewModels.MyJobs.JobDetailsSection
{
    public static class JobDetailsSectionsConverter
    {
        public static IEnumerable<MvxViewModel> Convert(IAssignedDetailedJob jobDetails)
        {
            return BuildSections(jobDetails);
        }

        private static IEnumerable<MvxViewModel> BuildSections(IAssignedDetailedJob jobDetails)
        {
            var sectionList = new List<MvxViewModel>();
            
            var shiftDetailsSection = CreateShiftDetailsSection(jobDetails);
            sectionList.Add(shiftDetailsSection);

            // OrderBy is a stable sort, so details that share an Order value keep their source
            // order.
            AddJobDetailSections(sectionList, jobDetails.AssignmentDetails.OrderBy(item => item.Order));

            return sectionList;
        }

        private static MvxViewModel CreateShiftDetailsSection(IAssignedDetailedJob jobDetails)
        {
            return new ShiftDetailsSectionViewModel
            {
                PayRate = jobDetails.PayRate,
                ThisShiftDuration = jobDetails.ThisShiftDuration,
                PayRateLabelText = General.CurrentHourlyPayRate.ToUpper(),
                CurrentHoursLabelText = General.CurrentHoursThisShift.ToUpper()
            };
        }

        private static void AddJobDetailSections(List<MvxViewModel> sections, IEnumerable<IAssignmentDetails> assignmentDetails)
        {
            foreach (var detail in assignmentDetails)
            {
                // Details whose Content is reported as null or empty get no section, so the list
                // can hold only the shift section.
                if (detail.Content.IsNullOrEmpty() == false)
                {
                    sections.Add(CreateSimpleSection(detail));
                }
            }
        }

        private static MvxViewModel CreateSimpleSection(IAssignmentDetails details)
        {
            var icon = details.Icon;
            // Keeps the text after the first comma, for example "abc,XYZ" becomes "XYZ". With no
            // comma, IndexOf returns -1, the start index becomes 0 and the whole string is kept.
            var image = icon.Substring(icon.IndexOf(",") + 1);
            return new SimpleContentJobDetailSectionViewModel
            {
                Title = details.Title,
                Content = details.Content,
                Image = image
            };
        }
    }
}
