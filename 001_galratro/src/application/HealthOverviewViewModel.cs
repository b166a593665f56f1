/*
 * Builds the list of users an overview page shows, taking AppCore's current user and related users
 * according to the current user's purpose. prepare refills ViewUserData synchronously and then
 * calls on() for Ready, so the list is complete before that call. CurrentUser and RelatedUsers
 * read through to AppCore on every access.
 */
using galratro.domain;
using System;
using System.Collections.Generic;

namespace galratro.application
{
    public class HealthOverviewViewModel : ViewModelBase
    {
        public HealthOverviewViewModel(AppCore core) : base(core)
        {
            ViewUserData = new List<User>();
        }

        public User CurrentUser { get { return ApplicationCore.CurrentUser; } }
        public IList<User> RelatedUsers { get { return ApplicationCore.RelatedUsers; } }

        public event EventHandler Ready;

        public string PageName
        {
            get
            {
                return $"健康總覽";
            }
        }

        public void prepare()
        {

            prepareData();
            Ready.on();
        }

        public IList<User> ViewUserData { get; set; }

        private void prepareData()
        {

            this.ViewUserData.Clear();
            // With no current user this is null and ViewUserData stays empty; a purpose outside
            // the three cases also leaves it empty.
            var puopose = ApplicationCore.CurrentUser?.purpose;

            if (puopose != null)
            {
                switch (puopose)
                {

                    case UserPurpose.Self:
                        this.ViewUserData.Add(ApplicationCore.CurrentUser);
                        break;

                    case UserPurpose.Family:

                        foreach (var user in ApplicationCore.RelatedUsers)
                        {
                            this.ViewUserData.Add(user);
                        }
                        break;
                    // Hybird lists the current user first, then every related user in AppCore's
                    // order.
                    case UserPurpose.Hybird:
                        this.ViewUserData.Add(ApplicationCore.CurrentUser);

                        foreach (var user in ApplicationCore.RelatedUsers)
                        {
                            this.ViewUserData.Add(user);
                        }

                        break;
                }
            }



        }

        public static string daysFromLastMeasurement(DateTime datetime)
        {
            var timeSpan = (DateTime.Now - datetime);
            // TimeSpan.Days counts whole days, truncated, and Abs makes future dates count too: 3
            // days 5 hours ago gives "3日未測量", while under 24 hours gives an empty string.
            var days = Math.Abs(timeSpan.Days);
            return days != 0 ? $"{days}日未測量" : string.Empty;
        }
    }
}
