/*
 * Job categories Active, Past, Assignment and C2C, numbered 1 to 4.
 */
namespace Express.MobileApi.Dto.Parameters.MyJobs.Enums
{
    public enum MyJobType
    {
        Active = 1,
        Past = 2,
        Assignment = 3,
        C2C = 4
    }
}
