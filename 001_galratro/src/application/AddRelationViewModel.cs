/*
 * Checks the two relation inputs before asking the core to add a family relation, and offers the
 * family titles as a new list copied from the core's values on each get.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
	public class AddRelationViewModel : ViewModelBase
	{
		public List<string> FamilyTitleList {
			get{ return new List<string>(ApplicationCore.FamilyTitleList.Values); }
		}

		public AddRelationViewModel (AppCore core) : base (core)
		{
		}
			
		public void addRelation(string relationHid,String relation,AppResultHandler handler)
		{
			// When both fields are empty, nothing was entered, so it returns without calling the
			// handler.
			if (string.IsNullOrEmpty (relationHid) && string.IsNullOrEmpty (relation)) {
				return;
			}
			if (string.IsNullOrEmpty (relationHid) || string.IsNullOrEmpty (relation)) {
				handler.Fail (new Exception (ApplicationCore.lang ("ERR_EMPTY_FIELDS")));
				return;
			}
			ApplicationCore.addRelation (relationHid, relation, handler);
		}

	}
}
