/*
 * Exposes the current user's related users and passes the reordering and removal of relations to
 * the core.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
	public class FollowRelationViewModel : ViewModelBase
	{
		public IList<User> RelatedUser {
			get{ return ApplicationCore.RelatedUsers; }
		}

		/// <summary>
		/// True while fewer than 15 related users are held, and false from 15 on.
		/// </summary>
		public bool IsMaxRelatedUserCount {
			get{ 
				if (ApplicationCore.RelatedUsers.Count < 15) {
					return true;
				}
				return false;
			}
		}

		public FollowRelationViewModel (AppCore core) : base (core)
		{
		}

		public void sortRelation(IList<User> users,AppResultHandler handler)
		{
			ApplicationCore.sortRelation (users,handler);
		}
		public void removeRelation(string relationHid,AppResultHandler handler)
		{			
			ApplicationCore.removeRelation (relationHid, handler);					
		}
	}
}
