/*
 * PDF kinds accepted by IGetPdfParameters: pay statements or W2.
 */
namespace Express.Models.PayStatements
{
    public enum PdfType
    {
        PayStatements,
        W2
    }
}
