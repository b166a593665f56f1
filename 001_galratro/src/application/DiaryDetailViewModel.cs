/*
 * Holds one health diary for display, loads it through the application core for the user matched
 * by an hid, and appends messages once the core accepts them. Both operations finish
 * asynchronously: the success callback stores the change and raises DiaryUpdated, and failures go
 * to triggerException.
 */
using galratro.domain;
using System;
using System.Collections.Generic;

namespace galratro.application
{
    public class DiaryDetailViewModel : ViewModelBase
    {
        public HealthDiary Diary
        {
            get; set;
        }
        public DiaryDetailViewModel(AppCore core) : base(core)
        {
        }

        public Boolean isSelf(String hid)
        {
            // Reference comparison: true only when the lookup returns the very same User instance
            // held as CurrentUser, not an equal-valued copy.
            return (object)ApplicationCore.CurrentUser == (object)ApplicationCore.userWithHID(hid);
        }

        public event EventHandler DiaryUpdated;

        public void getHealthDiaryById(String diary_id, string hid)
        {
            User user = ApplicationCore.userWithHID(hid);

            ApplicationCore.getHealthDiaryById(diary_id, user, new AppResultHandler<HealthDiary>
            {
                Success = result =>
                {
                    this.Diary = result;
                    this.DiaryUpdated?.Invoke(this, EventArgs.Empty);
                },
                Fail = this.triggerException
            });
        }

        public void AddMessage(DiaryMessage message, String diary_id)
        {
            // Requires Diary to be loaded already; the list is created before the request so the
            // success callback can always Add to it.
            if (this.Diary.message == null)
                this.Diary.message = new List<DiaryMessage>();
            
            User user = ApplicationCore.CurrentUser;
            ApplicationCore.setHealthDiaryMessage(user, diary_id, message.body, new AppResultHandler
            {
                Success = result =>
                {
                    // The message joins the local list only after the core reports success, so a
                    // failed post leaves the diary unchanged.
                    this.Diary.message.Add(message);
                    this.DiaryUpdated?.Invoke(this, EventArgs.Empty);
                },
                Fail = this.triggerException
            });
        }
    }
}
