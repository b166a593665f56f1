/*
 * Backs the home page. prepare loads the user state on a worker task, sets Owner and picks which
 * users to show by the current user's purpose; getLatestMessage and getWidget then fetch data for
 * Owner through AppCore. Neither fetch makes a request while Owner is null, so prepare must have
 * finished once before them. The constructor subscribes to AppCore's overview-status and relation
 * events, and each handler calls on() for StatusUpdated or RelationUpdated. Success callbacks
 * replace Messages or Widget, and every fetch callback resets IsLoading.
 */
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace galratro.application
{
    public class HomeViewModel : ViewModelBase
    {
        private AppCore core;
        public HomeViewModel(AppCore core) : base(core)
        {
            this.core = core;
            this.Messages = new List<HealthMessage>();
            this.ViewUserData = new List<User>();
            core.AllUserHealthOverviewStatusUpdated += delegate
            {
                StatusUpdated.on();
            };
            core.RelationDataUpdated += delegate
            {
                RelationUpdated.on();

            };

        }
        public User CurrentUser { get { return ApplicationCore.CurrentUser; } }
        /// <summary>
        /// A snapshot of CurrentUser taken in prepare; message and widget fetches use it, not
        /// CurrentUser.
        /// </summary>
        public User Owner { get; set; }

        public IList<User> RelatedUsers { get { return ApplicationCore.RelatedUsers; } }
        public IList<HealthMessage> Messages { get; private set; }
        public IList<User> ViewUserData { get; set; }

        public event EventHandler Ready;
        public event EventHandler PurposeNotFound;
        public event EventHandler StatusUpdated;
        public event EventHandler MessageUpdated;
        public event EventHandler RelationUpdated;
        public EventHandler WidgetUpdated;
        public List<FloatWidget> Widget { get; private set; }
        public List<FloatWidget> FloatWidget { get; private set; }

        public string Purpose
        {
            get
            {
                // Needs a current user. An Unknown or unlisted purpose gives an empty label, which
                // makes PageName "首頁()".
                switch (CurrentUser.purpose)
                {
                    case UserPurpose.Self:
                        return "個人版";
                    case UserPurpose.Family:
                        return "家人版";
                    case UserPurpose.Hybird:
                        return "綜合版";
                    default:
                        return string.Empty;
                }
            }
        }

        public string PageName
        {
            get
            {
                return $"首頁({Purpose})";
            }
        }

        public void prepare()
        {
            // All preparation runs on a thread-pool task, so prepare returns before on() is called
            // for Ready or PurposeNotFound, and those calls happen off the caller's thread.
            Task.Factory.StartNew(() =>
            {
                if (ApplicationCore.CurrentUser == null)
                {
                    ApplicationCore.initUserState();
                }
                Owner = ApplicationCore.CurrentUser;
                // A Family user goes on even when hasPurpose is false; any other user without a
                // purpose gets PurposeNotFound, with no data and no Ready.
                if (!this.CurrentUser.hasPurpose() && CurrentUser.purpose != UserPurpose.Family)
                {
                    PurposeNotFound.on();
                    return;
                }
                prepareData();
                Ready.on();
            });
        }

        private void prepareData()
        {
            // The list is cleared and refilled in place. Self gives only the current user, Family
            // only the related users, and Hybird the current user followed by the related ones.
            this.ViewUserData.Clear();
            var puopose = ApplicationCore.CurrentUser.purpose;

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
                case UserPurpose.Hybird:
                    this.ViewUserData.Add(ApplicationCore.CurrentUser);

                    foreach (var user in ApplicationCore.RelatedUsers)
                    {
                        this.ViewUserData.Add(user);
                    }

                    break;

            }
        }

        public void sync(User user)
        {
            ApplicationCore.syncOverview(user);
        }

        public bool isSelf(User user)
        {
            return ApplicationCore.CurrentUser.Equals(user);
        }

        public bool IsShowTutorial(string tag)
        {
            // A tag missing from isShowTutorials yields false instead of a KeyNotFoundException
            // from the indexer.
            if (!ApplicationCore.isShowTutorials.ContainsKey(tag))
            {
                return false;
            }

            return ApplicationCore.isShowTutorials[tag];
        }

        public void setTutorialValue(string tag, bool value)
        {
            // The write happens on a continuation about 500 ms later; this method returns at once
            // and reports nothing back.
            Task.Delay(500).ContinueWith(_ =>
            {
                ApplicationCore.boolConfig(tag, value);
            });
        }

        public User getUser(string hid)
        {
            // The current user wins on a Hid match; otherwise the result is the first related user
            // with that Hid, or null when none matches.
            if (ApplicationCore.CurrentUser.Hid.Equals(hid))
            {
                return ApplicationCore.CurrentUser;
            }

            return ApplicationCore.RelatedUsers.Where(p => p.Hid.Equals(hid)).FirstOrDefault();
        }

        public void setMessageRead(string id, AppResultHandler handler)
        {
            ApplicationCore.setMessageRead(id, handler);
        
        }

        public void getLatestMessage()
        {
            if (Owner == null)
            {
                return;
            }
            this.IsLoading = true;
            // Requests page index 0 for Owner's Hid. Both callbacks clear IsLoading and call on()
            // for MessageUpdated, and a failure is also passed to triggerException.
            ApplicationCore.getMessageList(Owner.Hid, 0, new AppResultHandler
            {
                Success = (result) =>
                {
                    // A whole new list each time: the refresh's and the resume's fetches overlap, and a
                    // shared list refilled by both could end with each message twice.
                    this.Messages = new List<HealthMessage>((IList<HealthMessage>)result);
                    this.IsLoading = false;
                    MessageUpdated.on();
                },
                Fail = (Exception e) =>
                {
                    this.IsLoading = false;
                    MessageUpdated.on();
                    this.triggerException(e);
                }
            });
        }
        /// <summary>
        /// getLatestMessage runs before prepare and uses the Owner from the previous prepare;
        /// because prepare works on a task, the new Owner is set only after this method returns.
        /// </summary>
        protected override void OnRefreshView(object sender, EventArgs e)
        {
            base.OnRefreshView(sender, e);
            this.getLatestMessage();
            this.prepare();

        }

        public void getWidget()
        {
            this.IsLoading = true;
            if (Owner == null)
            {
                return;
            }
            var purpose = Owner.OrgId;



            ApplicationCore.getWidget(purpose, new AppResultHandler()
            {
                Success = (result) =>
                {
                    // The cast expects AppCore to deliver a List<FloatWidget>; Widget and
                    // FloatWidget then refer to the same list object.
                    Widget = ((List<FloatWidget>)result);
                    FloatWidget = Widget;
                    this.WidgetUpdated.on();
                    this.IsLoading = false;
                },
                Fail = (ex) =>
                {
                    // A failure only clears IsLoading: Widget keeps its last value and
                    // WidgetUpdated is not called.
                    this.IsLoading = false;
                }

            });
        }
    }
}
