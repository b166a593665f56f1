/*
 * Carries one yes/no answer on whether an account exists.
 */
using Newtonsoft.Json;

namespace galratro.domain
{
	public class CheckAccount
	{
		public bool  is_exist { get; set; }
	}
}
