/*
 * Extends ValidationResult with separate StartDate and EndDate flags for a break.
 */
namespace Express.Models
{
    public class BreakValidationResult : ValidationResult
    {
        public bool StartDate { get; set; }
        public bool EndDate { get; set; }
    }
}
