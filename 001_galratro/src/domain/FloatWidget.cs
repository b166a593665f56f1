/*
 * Record for a floating widget: its name, image and link, a list of WidgetOrg entries, and its
 * start, end, update and create times. It has no behaviour of its own.
 */
using System;
using galratro.application.Domain;
using System.Collections.Generic;
namespace galratro.domain
{
    public class FloatWidget
    {
        public string id { get; set; }
        public string name { get; set; }
        public string img { get; set; }
        public string url { get; set; }
        public List<WidgetOrg> widget_orgs { get; set; }
        public DateTime start_time { get; set; }
        public DateTime end_time { get; set; }
        public DateTime update_time { get; set; }
        public DateTime create_time { get; set; }
    }
}
