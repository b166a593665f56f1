using System;
using Android.Support.V7.Widget;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// Asks the diary list's model for the next page once the list cannot scroll further down.
	/// </summary>
	public class RecyclerScrollListener : RecyclerView.OnScrollListener
	{
		private DiaryTabViewModel _model;

		public RecyclerScrollListener (DiaryTabViewModel model)
		{
			this._model = model;
		}

		public override void OnScrollStateChanged (RecyclerView recyclerView, int newState)
		{
			if (!recyclerView.CanScrollVertically (1)) {
				this._model.more ();
				GC.Collect ();
			}
		}
	}
}
