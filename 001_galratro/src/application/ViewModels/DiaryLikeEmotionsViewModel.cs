/*
 * Keeps a per-diary list of users and the emotion each one chose, built from the diary's
 * like_emotions entries, whose like_users field is a ';'-separated list of hids. Grouping and the
 * current user's emotion are computed from that list on each read. Sending a new emotion updates
 * the list locally after the server call succeeds, then rebuilds Diary.like_emotions from it and
 * raises LikeTypeUpdated. getHealthDiaryById only replaces Diary, so getUserWithLikeEmotion has to
 * be called again to refresh the list.
 */
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galratro.application.ViewModels
{
    public class DiaryLikeEmotionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept for hid lookups and for reading the current user.
        /// </summary>
        private AppCore _core;

        public DiaryLikeEmotionsViewModel(AppCore core) : base(core)
        {
            _core = core;
            userWithLikeEmotions = new List<UserWithLikeEmotion>();
        }

        public HealthDiary Diary { get; set; }

        private List<UserWithLikeEmotion> userWithLikeEmotions;

        public List<UserWithLikeEmotion> UserWithLikeEmotions
        {
            get { return userWithLikeEmotions; } 
        }

        public IEnumerable<IGrouping<string, UserWithLikeEmotion>> UserGroupByEmotion
        {
            get
            {
                return from x in userWithLikeEmotions
                       group x by x.EmotionType;
            }
        }

        /// <summary>
        /// Yields null when the current user has no entry.
        /// </summary>
        public string CurrentUserEmotionInTheDiary
        {
            get
            {
                return userWithLikeEmotions.Where(x => x.RelatedUser.Hid == _core.CurrentUser.Hid).
                    Select(x => x.EmotionType).FirstOrDefault();
            }
        }

        public List<UserWithLikeEmotion> getUserWithLikeEmotion(HealthDiary Diary)
        {
            this.Diary = Diary;
            userWithLikeEmotions.Clear();
            // The old list is emptied and then replaced, so a reference taken earlier from
            // UserWithLikeEmotions ends up empty. Empty segments are skipped and hids that
            // userWithHID cannot resolve are dropped, so "a;;b" gives at most two entries.
            userWithLikeEmotions = Diary.like_emotions.SelectMany(p =>
            p.like_users.Split(';').Where(o => !string.IsNullOrEmpty(o)).Select(o => new UserWithLikeEmotion()
            {
                EmotionType = p.like_type,
                RelatedUser = _core.userWithHID(o)        
            })).Where(o => o.RelatedUser != null).ToList();
            return userWithLikeEmotions;            
        }

        /// <summary>
        /// This parses like getUserWithLikeEmotion but does not change Diary.
        /// </summary>
        public List<UserWithLikeEmotion> getUserWithLikeEmotionByLikeEmotions
            (List<LikeType> emotionsList)
        {
            userWithLikeEmotions.Clear();
            userWithLikeEmotions = emotionsList.SelectMany(p =>
            p.like_users.Split(';').Where(o => !string.IsNullOrEmpty(o)).Select(o => new UserWithLikeEmotion()
            {
                EmotionType = p.like_type,
                RelatedUser = _core.userWithHID(o)
            })).Where(o => o.RelatedUser != null).ToList();
            return userWithLikeEmotions;
        }

        public event EventHandler LikeTypeUpdated;

        public void updatedEmotionList(string emotionType)
        {
            ApplicationCore.setHealthDiaryLike(Diary, emotionType,
                new AppResultHandler()
                {
                    Success = (result) =>
                    {
                        // If the user has no entry, Find returns null and Remove changes nothing.
                        if ("NONE" == emotionType)
                        {
                            userWithLikeEmotions.Remove(userWithLikeEmotions.Find(x => x.RelatedUser.Hid == _core.CurrentUser.Hid));
                        }

                        // After a NONE removal the else branch runs and finds no matching entry.
                        // With an existing emotion, only the first entry with the user's Hid is
                        // rewritten.
                        if (string.IsNullOrEmpty(CurrentUserEmotionInTheDiary) && "NONE" != emotionType)
                        {
                            userWithLikeEmotions.Add(new UserWithLikeEmotion() { EmotionType = emotionType, RelatedUser = _core.userWithHID(_core.CurrentUser.Hid) });
                        }
                        else
                        {
                            foreach (UserWithLikeEmotion u in userWithLikeEmotions)
                            {
                                if (u.RelatedUser.Hid == _core.CurrentUser.Hid)
                                {
                                    u.EmotionType = emotionType;
                                    break;
                                }
                            }
                        }
                        // The rebuild keeps Diary consistent with the list without a second fetch.
                        var newEmotionList = ConvertBack(userWithLikeEmotions);
                        Diary.like_emotions = newEmotionList;
                        if (LikeTypeUpdated != null)
                        {
                            LikeTypeUpdated(this, null);
                        }
                    },
                    Fail = triggerException
                });
        }
        public event EventHandler DiaryUpdated;
        /// <summary>
        /// The owner is resolved from hid before the request, and the result replaces Diary
        /// wholesale.
        /// </summary>
        public void getHealthDiaryById(string diary_id, string hid)
        {
            domain.User owner = ApplicationCore.userWithHID(hid);

            ApplicationCore.getHealthDiaryById(diary_id, owner, new AppResultHandler<domain.HealthDiary>
            {
                Success = (result) =>
                {
                    Diary = result as HealthDiary;
                    DiaryUpdated?.Invoke(this, new EventArgs());
                },
                Fail = triggerException
            });
        }
        /// <summary>
        /// Groups are keyed by emotion, and each group joins its hids with ';' in list order. For
        /// example, (h1,HAPPY), (h2,SAD) and (h3,HAPPY) give HAPPY "h1;h3" with total 2 and SAD
        /// "h2" with total 1. No group is empty, so the seedless Aggregate does not throw.
        /// </summary>
        private List<LikeType> ConvertBack(List<UserWithLikeEmotion> list)
        {
            return (from x in list
                    group x by x.EmotionType into y
                    select new LikeType()
                    {
                        like_type = y.Key,
                        like_users = (from z in list
                                      where z.EmotionType.Equals(y.Key)
                                      select z.RelatedUser.Hid).Aggregate((arg1, arg2) => arg1 + ";" + arg2),
                        total = y.Count()
                    }).ToList();
        }
        public class UserWithLikeEmotion
        {
            public string EmotionType { get; set; }

            public User RelatedUser { get; set; }
        }
    }
}
