/*
 * Version status, from up to date through update recommended to update required.
 */
namespace Express.MobileApi.Dto.Parameters.Settings
{
    public enum AppVersion
    {
        UpToDate = 1,
        UpdateRecommended = 2,
        UpdateRequired = 3
    }
}
