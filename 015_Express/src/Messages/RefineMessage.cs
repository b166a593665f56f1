/*
 * A messenger message carrying refine choices as public fields: the current view type, the sort
 * order and the search radius. SortingBy maps Unspecified to 0, so a default-valued sort field
 * means that no sorting was chosen.
 */
using Express.ViewModels.Search;
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
	public class RefineMessage : MvxMessage
	{
		public JobSearchViewType CurrentViewType;
		public SortingBy SortingType;
		public float SearchRadius;

		public RefineMessage(object sender, JobSearchViewType viewType, SortingBy sorting, float radius) : base(sender)
		{
			CurrentViewType = viewType;
			SortingType = sorting;
			SearchRadius = radius;
		}

		public enum SortingBy
		{
			Unspecified = 0,
			Title = 1,
			Distance = 2,
			Relevance = 3
		}
	}
}
