using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace galratro.application
{
    public class NotificationInfo
    {
        public string Type { get; set; }
        public Dictionary<String, String> Parameter { get; }


        private string QueryString
        {
            get
            {
                var rs = new StringBuilder();
                foreach (var key in Parameter.Keys)
                {
                    // An ampersand goes before every key except the first, and keys and values are
                    // appended as they are.
                    if (key != Parameter.Keys.First())
                    {
                        rs.Append("&");
                    }
                    rs.Append(key + "=" + Parameter[key]);
                }
                return rs.ToString();
            }
        }
        public NotificationInfo()
        {
            Parameter = new Dictionary<string, string>();
        }

        /// <summary>
        /// Reading this property writes the ui entry into Parameter, so the entry stays there for
        /// later reads and for the caller.
        /// </summary>
        public string LinkURL
        {
            get
            {
                var host = String.Empty;
                var query = String.Empty;
                switch (Type)
                {
                    case "3":
                        Parameter["ui"] = "HEALTH_OVERVIEW";
                        host = "show";
                        query = QueryString;
                        break;
                    case "6":
                        Parameter["ui"] = "UI_ARTICLE";
                        host = "article";
                        query = QueryString;
                        break;
                    case "12":
                        Parameter["ui"] = "INTERACT_GROUND";
                        host = "show";
                        query = QueryString;
                        break;
                    case "13":
                        host = "measure";
                        query = QueryString;
                        break;
                    case "14":
                        host = "diary";
                        query = QueryString;
                        break;
                    default:
                        Parameter["ui"] = "HOME";
                        host = "show";
                        query = QueryString;
                        break;

                }

                return "galratro://" + host + "?" + query;
            }
        }

    }
}
