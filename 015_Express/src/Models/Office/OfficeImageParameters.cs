/*
 * Describes a GET request for an office image whose path is built from an absolute URL template
 * and a pixel width. Every property is marked JsonIgnore.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters;

namespace Express.Models.Office
{
	public class OfficeImageParameters : IEndpointDefinition
	{
		[JsonIgnore]
		public string Endpoint
		{
			get
			{
				var uri = new System.Uri(AbsoluteUrl.Replace("{width}", "" + Width));
				return uri.PathAndQuery.Substring(1);
			}
		}
		
		[JsonIgnore]
		public HttpMethod HttpMethod => HttpMethod.Get;
		[JsonIgnore]
		public IDictionary<string, string> Headers { get; set; }
		[JsonIgnore]
		public bool Force { get; set; }
		[JsonIgnore]
		public string AbsoluteUrl { get; set; }
		[JsonIgnore]
		public int Width { get; set; }
	}
}
