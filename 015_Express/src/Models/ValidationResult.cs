/*
 * Outcome of a validation: IsValid plus a message. BreakValidationResult extends it.
 */
namespace Express.Models
{
    public class ValidationResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
    }
}
