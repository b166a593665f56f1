/*
 * Parameters for requesting a PDF: its type, a year and a control number.
 */
namespace Express.Models.PayStatements
{
    public class GetPdfParameters : IGetPdfParameters
    {
		public PdfType PdfType { get; set; }
		public int Year { get; set; }

		public int CtlNum { get; set; }
	}
}
