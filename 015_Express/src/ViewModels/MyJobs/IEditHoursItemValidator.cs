/*
 * Exposes one read-only flag, IsFieldValid, which implementers compute and callers only read.
 */
namespace Express.ViewModels.MyJobs
{
    public interface IEditHoursItemValidator
    {
        bool IsFieldValid { get; }
    }
}
