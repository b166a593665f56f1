/*
 * Declares a contract exposing a model and a fragment list, both as read-only untyped objects.
 */
using System;

namespace galratro.droid
{
	public interface ISupportSetProfileViewModel
	{
		Object model { get; }

		Object fragmentList { get; }
	}
}
