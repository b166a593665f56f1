/*
 * Feeds a list of AppSnCompanies to an Android ListView, one row per company showing its name, its
 * phone number passed through persianTools.convertToPersian, and a round logo. GetView reuses a
 * row's cached MyViewHolder when it can, and inflates and styles a new row only when it can't.
 * Name and number come from the list item, while the logo comes from a second lookup by NxCode
 * through DbRepository. That logo is turned into a 48x48 bitmap by ApiRepository.setPicturUser, or
 * replaced by the default user drawable when missing. Count and the indexer read the same list the
 * caller passed in.
 */
using Android.Content;
using Android.Graphics;
using global::AppServices.Holder;
using global::AppServices.Repository;
using global::AppServices.Utility;
using Refractored.Controls;
using System;
using System.Collections.Generic;

using AppServices.Model;
using Android.Views;
using Android.Widget;
using Android.Runtime;

namespace AppServices.Adapter
{
    public class ListCallUsersAdapter : BaseAdapter<AppSnCompanies>
    {
        private Context _context;
        private List<AppSnCompanies> _list;
        /// <summary>
        /// Overwritten on every GetView call with the database lookup, so it only ever holds the
        /// company of the row drawn last.
        /// </summary>
        private AppSnCompanies companies;
        private ApiRepository api;
        private DbRepository db;
        
        /// <summary>
        /// The list is kept by reference, so later changes by the caller show up after the owning
        /// ListView is told to refresh.
        /// </summary>
        public ListCallUsersAdapter(Context context, List<AppSnCompanies> list)
        {
            this._context = context;
            this._list = list;
            this.companies = new AppSnCompanies();
            this.api = new ApiRepository();
            this.db = new DbRepository();
        }

        /// <summary>
        /// Both of these constructors leave the context, list and repositories unset; only the
        /// two-argument constructor prepares the adapter for use.
        /// </summary>
        public ListCallUsersAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public ListCallUsersAdapter() { }

        /// <summary>
        /// The row position doubles as the item id, so an id names a slot in the list rather than a
        /// particular company.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag, which only accepts Java
        /// objects; it caches the three child views so recycled rows skip FindViewById.
        /// </summary>
        private class MyViewHolder : Java.Lang.Object
        {
            public CircleImageView imgListCallUsersImageUser;
            public TextView lblListCallUsersUserName, lblListCallUsersTelNo;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MyViewHolder holder = null;
            View row = convertView;

            // A recycled row whose Tag is not a MyViewHolder yields null through "as", which sends
            // it down the inflate path below.
            if (row != null)
                holder = row.Tag as MyViewHolder;

            if (holder == null)
            {
                holder = new MyViewHolder();
                row = LayoutInflater.From(_context).Inflate(Resource.Layout.ListViewCallUsers, null);

                holder.lblListCallUsersUserName = (TextView)row.FindViewById(Resource.Id.lblListCallUsersUserName);
                holder.lblListCallUsersTelNo = (TextView)row.FindViewById(Resource.Id.lblListCallUsersTelNo);
                holder.imgListCallUsersImageUser = (CircleImageView)row.FindViewById(Resource.Id.imgListCallUsersImageUser);

                holder.lblListCallUsersUserName.Typeface = Typeface.CreateFromAsset(row.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                holder.lblListCallUsersTelNo.Typeface = Typeface.CreateFromAsset(row.Context.Assets, "Font/IRANSANS_BOLD.TTF");

                // A FontSize of 0 means no size is configured and falls back to 15sp; a FontSize
                // of 18 gives 18sp.
                holder.lblListCallUsersUserName.SetTextSize(Android.Util.ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
                holder.lblListCallUsersTelNo.SetTextSize(Android.Util.ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);

                // Storing the holder on the row lets the next recycle of this view skip inflation,
                // font loading and lookups.
                row.Tag = holder;
            }

            try
            {
                AppSnCompanies tem = _list[position];
                // One database lookup per row draw, so scrolling repeats these queries.
                companies = db.GetCompanyByNxCode(tem.NxCode);

                holder.lblListCallUsersUserName.Text = tem.CompanyName.ToString().Trim();
                holder.lblListCallUsersTelNo.Text = persianTools.convertToPersian(tem.TelNoCompany.ToString().Trim());

                // A missing company record or a null LogoCompany both lead to the bundled user
                // drawable.
                if (companies != null && companies.LogoCompany != null)
                {
                    holder.imgListCallUsersImageUser.SetImageBitmap(api.setPicturUser(companies.LogoCompany, 48, 48));
                }
                else
                {
                    holder.imgListCallUsersImageUser.SetImageBitmap(BitmapFactory.DecodeResource(row.Resources, Resource.Drawable.user));
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null CompanyName, is shown as a toast with the exception
                // message, and the row is still returned with whatever it showed before.
                Toast.MakeText(_context, "Error code : SOR-A102" + ex.Message, ToastLength.Short).Show();
            }
            return row;
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override AppSnCompanies this[int position]
        {
            get { return _list[position]; }
        }
    }
}
