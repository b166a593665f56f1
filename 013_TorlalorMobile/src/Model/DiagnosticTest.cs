/*
 * Describes a diagnostic test as a datapoint, a test type, optional extra info and a list of
 * preconditions that starts empty.
 */
using Dorvodor.Xvds;
using System.Collections.Generic;

namespace Torlalor.Mobile.Model
{
	public class DiagnosticTest
	{
		public DiagnosticTest(IXvdsDatapoint datapoint, DiagnosticTestType type)
			: this(datapoint, type, null)
		{
		}

		public DiagnosticTest(IXvdsDatapoint datapoint, DiagnosticTestType type, string info)
		{
			XvdsDatapoint = datapoint;
			TestType = type;
			Info = info;
			// The list is created here so callers can add to it without a null check.
			Preconditions = new List<ConditionalValue>();
		}

		public IXvdsDatapoint XvdsDatapoint
		{
			get;
		}

		public IXvdsModule XvdsModule
		{
			get
			{
				// Module and Description are null when no datapoint was given, and ToString then
				// returns null as well.
				return XvdsDatapoint?.Module;
			}
		}

		public string Description
		{
			get
			{
				return XvdsDatapoint?.LongDescription;
			}
		}

		public DiagnosticTestType TestType
		{
			get;
		}

		public string Info
		{
			get;
		}

		public List<ConditionalValue> Preconditions
		{
			get;
			private set;
		}

		public override string ToString()
		{
			return Description;
		}
	}
}
