using galratro.application.Domain;
using galratro.domain;
using System.Collections.Generic;

namespace galratro.application.Domain
{
	/// <summary>
	/// Links a widget to the region it belongs to.
	/// </summary>
	public class WidgetOrg
	{
		public string widget_id { get; set; }

		/// <summary>
		/// 所属的区域
		/// </summary>
		/// <value>The org I.</value>
		public string org_id { get; set; }
		/// <summary>
		/// 所属的区域中文名
		/// </summary>
		/// <value>The name of the org.</value>
		public string org_name { get; set; }
	}

	/// <summary>
	/// 浮动窗口请求响应
	/// </summary>
	public class WidgetResponse
	{
		public string status { get; set; }
		public string message { get; set; }
		public List<FloatWidget> data { get; set; }
	}
}
