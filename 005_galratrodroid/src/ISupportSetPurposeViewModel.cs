/*
 * Declares the same two read-only untyped members as the profile contract: a model and a fragment
 * list.
 */
using System;

namespace galratro.droid
{
	public interface ISupportSetPurposeViewModel
	{
		Object model { get; }
		Object fragmentList { get; }
	}
}
