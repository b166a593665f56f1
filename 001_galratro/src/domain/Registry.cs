/*
 * Wraps a single string property t for JSON binding.
 */
using Newtonsoft.Json;

namespace galratro.domain
{
	public class Registry
	{
		public string t { get; set; }
	}
}
