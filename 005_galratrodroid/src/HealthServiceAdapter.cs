/*
 * Adapts a shared list of HealthService items into list rows, reading the list afresh on every
 * Count and GetView call, so the owner can refill it and then call NotifyDataSetChanged. Each row
 * shows the title, the start and end dates formatted by AppCore, and a state label. The colours
 * depend on whether the item's state is empty: a non-empty state gives a red background,
 * near-black title text and a visible label, and an empty state gives a light gray background,
 * dark gray text and no label.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    public class HealthServiceAdapter : BaseAdapter
    {
        Activity _context;
        List<HealthService> values;

        public HealthServiceAdapter(Activity context, List<HealthService> values)
        {
            this.values = values;
            _context = context;

        }
        public override int Count
        {
            get
            {
                // Reads the shared list each time, so the count follows whatever the owning
                // activity last put in it.
                return values.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            HealthService item = values[position];

            string dateFormat = "yyy/MM/dd";

            // Inflates a new row on every call instead of reusing convertView.
            View view = _context.LayoutInflater.Inflate(Resource.Layout.lvHealthServiceItem, null);

            var mainLayout = view.FindViewById<RelativeLayout>(Resource.Id.layoutContent);
            var txtLabel = view.FindViewById<TextView>(Resource.Id.txtState);
            var txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
            var txtTime = view.FindViewById<TextView>(Resource.Id.txtTime);
            var txtValuse = view.FindViewById<TextView>(Resource.Id.txtValue);
            var intSep = view.FindViewById<TextView>(Resource.Id.intSep);

            // Any non-empty state counts as active; only null or an empty string gives the gray
            // style.
            int grayLabel = !string.IsNullOrEmpty(item.state) ? Resource.Color.textRed :Resource.Color.textLightGray;
            
            Color grayStr = !string.IsNullOrEmpty(item.state) ? Color.ParseColor("#202020") : new Color(ContextCompat.GetColor(parent.Context, Resource.Color.textDarkGray));

            mainLayout.SetBackgroundResource(grayLabel);
            txtLabel.Visibility = string.IsNullOrEmpty(item.state) ? ViewStates.Gone : ViewStates.Visible;
            txtTitle.Text = item.title;
            txtTitle.SetTextColor(grayStr);
            txtTime.Text = ApplicationCore.instance.lang("DUETIME");
            // A missing start or end date shows as an empty string instead of a formatted date.
            txtValuse.Text = item.start_date.HasValue ? AppCore.format(item.start_date.Value, dateFormat) : string.Empty;
            intSep.Text = item.end_date.HasValue ? AppCore.format(item.end_date.Value, dateFormat) : string.Empty;

            return view;
        }
    }
}
