/*
 * Holds a login reply's t, state and reset_password values as plain strings.
 */
using Newtonsoft.Json;

namespace galratro.domain
{
	public class Login
	{
		public string t { get; set; }
		public string state { get; set; }
		public string reset_password { get; set; }
	}
}
