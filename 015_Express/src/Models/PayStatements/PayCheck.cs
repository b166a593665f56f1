/*
 * One paycheck: control number, check date and number, id, name, pay lines and total. PayTotals is
 * an interface list whose converter names the Profile Pay class, imported under the PayModel
 * alias.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.Services.Data;
using Newtonsoft.Json;
using PayModel = Express.Models.Profile.Pay;

namespace Express.Models.PayStatements
{
	public class PayCheck : ICheck
	{
		public int CheckCntlNo { get; set; }
		public string CheckDate { get; set; }
		public string CheckNo { get; set; }
		public string Id { get; set; }
		public string Name { get; set; }
		[JsonConverter(typeof(InterfaceListTypeConverter<IPay, PayModel>))]
		public IEnumerable<IPay> PayTotals { get; set; }
		public decimal Total { get; set; }
	}
}
