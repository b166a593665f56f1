/*
 * Generic reply envelope with message, err_code, detail and exception strings plus a typed data
 * payload.
 */
using Newtonsoft.Json;

namespace galratro.domain
{
	public class Response<T>
	{
		public string message { get; set; }
		public string err_code { get; set; }
		public string detail { get; set; }
		public string exception { get; set; }
		public T data { get; set; }
	}
}
