/*
 * Plain record for one health article, with four category code constants; it has no behaviour
 * beyond its properties.
 */
using System;

namespace galratro.domain
{
	public class Article
	{
		

		public Article ()
		{
			
		}
		/// <summary>
		/// Category codes are kept as short text rather than as an enum, so comparisons must use
		/// the exact strings.
		/// </summary>
		public const string CATEGORY_DIABETES = "DM";
		public const string CATEGORY_HYPERTENSION = "HTN";
		public const string CATEGORY_OTHERS = "OTHER";
		public const string CATEGORY_IHD = "IHD";

		public string id { get; set;}
		public string article_origin { get; set; }
		public DateTime date_time { get; set; }
		public string title { get; set;}
		public string img { get; set;}
		public int views { get; set;}
		public string content { get; set;}
		public string url { get; set; }
		public string source { get; set; }
		public string author { get; set; }
		public string sub_type { get; set; }
		public bool favorite { get; set; }
	}

}
