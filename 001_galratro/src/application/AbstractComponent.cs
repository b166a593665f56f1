namespace galratro.application
{
	/// <summary>
	/// Common marker of the view components (chart, pie chart, gender).
	/// </summary>
	public interface AbstractComponent
	{
	}
}
