/*
 * Parameters that select a PDF by its type, its year and CtlNum.
 */
namespace Express.Models.PayStatements
{
    public interface IGetPdfParameters
    {
        PdfType PdfType { get; set; }

        int Year { get; set; }

        int CtlNum { get; set; }
    }
}
