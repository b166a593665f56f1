namespace galratro.application
{
	/// <summary>
	/// 电子卡生命周期统计
	/// </summary>
	public class EcCardLifeCyleStatistics
	{
	}
}
