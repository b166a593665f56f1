/*
 * A source of readings for a date range, delivered through a handler rather than as a return
 * value.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
	public interface IMeasureValueProvider
	{
		void queryValues (DateTime start, DateTime end, AppResultHandler<IEnumerable<MeasureValue>> handler);
	}

}
