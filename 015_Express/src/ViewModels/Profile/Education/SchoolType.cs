/*
 * Two kinds of school entry: training or education.
 */
namespace Express.ViewModels.Profile.Education
{
    public enum SchoolType 
    {
        Training, Education
    }
}
