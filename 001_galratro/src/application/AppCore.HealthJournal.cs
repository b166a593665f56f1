/*
 * Fetches a user's health data from the remote service and falls back to locally stored copies
 * when the call fails with an AppException. It covers the overview, analysis and journal, diary
 * likes and messages, several kinds of measurements, and photo and image transfer. Most public
 * methods start a task and report through an AppResultHandler, so results arrive on a worker
 * thread. They share CurrentUser, RelatedUsers, service, localService, the Images cache and the
 * pending redirect path. saveHealthPhoto copies diary photos into the images folder and records
 * them as unsynced, and uploadHealthPhoto later sends those records one at a time.
 * handleNotificationAction and handleOpenUrl store a path that nextRedirectPage hands out once.
 */
using galratro.domain;
using galratro.infra.device;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using galratro.service;
using System.IO;

namespace galratro.application
{
    public abstract partial class AppCore
    {
        /// <summary>
        /// Holds category labels as static read-only properties; MoreFeaturesClick returns the same
        /// fixed string on every read.
        /// </summary>
        public struct GAEventCategory
        {
            public static string MoreFeaturesClick
            {
                get
                {
                    return "[Click]更多";
                }
            }
        }

        /// <summary>
        /// Records one background job: an id, a message, a state and a timestamp. A new instance
        /// starts in STATE_INITIAL with an empty message and the local time of creation.
        /// </summary>
        private class BackgroundActivity
        {
            /// <summary>
            /// The values that state takes; this class has no logic that moves between them.
            /// </summary>
            public const String STATE_INITIAL = "INITIAL";
            public const String STATE_PROCESSING = "PROCESSING";
            public const String STATE_COMPLETED = "COMPLETED";
            public const String STATE_ABORTED = "ABORTED";

            public BackgroundActivity()
            {
                message = String.Empty;
                state = STATE_INITIAL;
                stamp = DateTime.Now;
            }

            public String uid
            {
                get;
                set;
            }

            public String message
            {
                get;
                set;
            }

            public String state
            {
                get;
                set;
            }

            public DateTime stamp
            {
                get;
                set;
            }
        }

        /// <summary>
        /// PageRedirectRequired is raised by handleNotificationAction and handleOpenUrl, and
        /// ViewRefreshRequired by NoticeToRefreshCurrentView, in each case only while a user is
        /// signed in.
        /// </summary>
        public event EventHandler PageRedirectRequired;
        public event EventHandler ViewRefreshRequired;

        /// <summary>
        /// Throws UnauthorizedAccessException when either argument is null. Otherwise the remote
        /// call runs on the caller's thread, since the body awaits nothing, and the fresh overview
        /// is stored in the user and mirrored to local storage.
        /// </summary>
        public async Task getUserOverview(User user, string token)
        {
            if (token == null || user == null)
            {
                throw new UnauthorizedAccessException();
            } else
            {
                try {
                    user.Overview = service.getHealthOverview(token, user.Hid);

                    // A missing avatar in the response leaves the user's existing AvatarURL
                    // unchanged instead of clearing it.
                    if (user.Overview.avatarurl != null)
                    {
                        user.AvatarURL = user.Overview.avatarurl;
                    }

                    _updateLocalOverviewData(user);

                    // What gets saved is the passed user's overview, and it is saved only while
                    // someone is signed in.
                    if (CurrentUser != null)
                    {
                        localService.setValue(HealthOverview.toOverviewData(user, user.Overview));
                    }
                } catch (Exception ex)
                {
                    // An AppException, including the remote-access subclasses, switches to the
                    // cached OverviewData for this Hid. With no cache entry the user keeps their
                    // previous Overview. Any other exception is rethrown to the caller.
                    if (ex is AppException)
                    {
                        OverviewData local = localService.getOverviewData(user.Hid);

                        if (local != null)
                        {
                            user.Overview = HealthOverview.fromOverviewData(local);
                            _updateLocalOverviewData(user);
                        }
                    } else
                    {
                        throw ex;
                    }
                }
            } 
        }

        public void getHealthAnalysis(DateTime start_date, DateTime end_date, User owner, AppResultHandler<HealthAnalysis> handler)
        {
            // When not signed in, Fail runs at once on the caller's thread and no task is started.
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() => {
                try
                {
                    String token = CurrentUser.Token;
                    HealthAnalysis result = service.getHealthAnalysis(token, start_date, end_date, owner.Hid);

                    if (result.diet != null)
                    {
                        // Diet entries are ordered by percent, largest first, so 10, 40, 25
                        // becomes 40, 25, 10.
                        result.diet = result.diet.OrderByDescending(d => d.percent).ToList();
                    }

                    Success(handler, result);
                } catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }

        /// <summary>
        /// Builds one diary per person: the current user first, then one entry for each related
        /// user. It merges the remote journal with the newest locally saved diary of the current
        /// user, and on an AppException it rebuilds the list from local storage alone.
        /// </summary>
        public void getHealthJournal(AppResultHandler handler) {
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() => {
                try
                {
                    IList<HealthDiary> remoteResult = service.getHealthJournal(CurrentUser.Token);
                    // Only the single newest local diary of the current user is read, and it is
                    // the only one that can override a remote entry.
                    LDiaryData local = localService.getHealthDiary(CurrentUser, 1).FirstOrDefault();
                    List<HealthDiary> result = new List<HealthDiary>();

                    HealthDiary remote = remoteResult.FirstOrDefault(o => o.hid == CurrentUser.Hid);
                    if (remote != null)
                    {
                        // The local diary wins only when it is strictly newer: a remote entry at
                        // 08:00 against a local one at 09:30 gives the local one. Equal times keep
                        // the remote entry. The remote hid is copied onto the local diary so it
                        // stays tied to this user.
                        if (local != null && remote.date_time < local.date_time)
                        {
                            HealthDiary f = HealthDiary.fromDiaryData(local);
                            f.hid = remote.hid;
                            result.Add(f);
                        } else
                        {
                            result.Add(remote);
                        }

                    } else
                    {
                        // When the server has no entry for the current user, a placeholder that
                        // carries only the hid keeps that first slot filled.
                        result.Add(new HealthDiary() { hid = CurrentUser.Hid });
                    }

                    foreach (User user in RelatedUsers)
                    {
                        HealthDiary item = remoteResult.FirstOrDefault(o => o.hid == user.Hid);

                        if (item != null)
                        {
                            // The local diary replaces a remote entry only when that related
                            // user's Hid equals the current user's. The local data belongs to the
                            // current user, so it is never put in place of anyone else's entry.
                            item = (local != null && item.hid == CurrentUser.Hid) ? HealthDiary.fromDiaryData(local) : item;
                        } else
                        {
                            item = new HealthDiary() { hid = user.Hid };
                        }

                        result.Add(item);
                    }

                    Success(handler, result);
                } catch (Exception ex)
                {
                    // Offline path. The people to list depend on purpose: Self gives only the
                    // current user, Family only the related users, and Hybird both. Any other
                    // purpose gives an empty list. Each person gets their newest local diary, or
                    // an empty one when none is stored, with hid set either way.
                    if (ex is AppException)
                    {

                        List<User> users = new List<User>();
                        List<HealthDiary> result = new List<HealthDiary>();
                        String token = CurrentUser.Token;
                        UserPurpose purpose = CurrentUser.purpose;

                        switch (purpose)
                        {
                            case UserPurpose.Self:
                                {
                                    users.Add(CurrentUser);
                                    break;
                                }
                            case UserPurpose.Family:
                                {
                                    users.AddRange(RelatedUsers);
                                    break;
                                }
                            case UserPurpose.Hybird:
                                {
                                    users.Add(CurrentUser);
                                    users.AddRange(RelatedUsers);
                                    break;
                                }
                        }

                        foreach (User user in users)
                        {
                            LDiaryData item = localService.getHealthDiary(user, 1).FirstOrDefault();
                            HealthDiary diary = (item != null) ? HealthDiary.fromDiaryData(item) : new HealthDiary();
                            diary.hid = user.Hid;
                            result.Add(diary);
                        }

                        Success(handler, result);
                    } else
                    {
                        // Errors that are not AppException go to Fail, and no local fallback is
                        // attempted.
                        Fail(handler, ex);
                    }

                    
                }
            });
        }

        /// <summary>
        /// Runs under uploadLock, so two calls never work through the photo list at the same time.
        /// Each stored photo record whose file still exists in the images folder is sent in its own
        /// request, and its sync state is written back to local storage. Errors outside the
        /// per-photo handling end the run without a report.
        /// </summary>
        public void uploadHealthPhoto(AppResultHandler handler)
        {
            String images_path = DocumentFolder + "/images/";

            Task.Factory.StartNew(() =>
            {
                JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                // Every request body is serialized with PostJsonConverter registered.
                jsonSettings.Converters.Add(new RemoteServiceRepository.PostJsonConverter());

                try
                {
                    lock (uploadLock)
                    {
                        IList<HealthPhoto> photos = localService.getHealthPhotos();
                        IList<HealthPhoto> synced = new List<HealthPhoto>();

                        foreach (HealthPhoto photo in photos)
                        {
                            // Clearing synced on each pass means each updateValues call writes
                            // only the current photo's record. A photo whose file is missing adds
                            // nothing, so its record is left as stored.
                            synced.Clear();

                            if (FileHelper.exist(images_path + photo.filename))
                            {
                                try
                                {
                                    byte[] data = FileHelper.read(images_path + photo.filename);
                                    object image = ImageHelper.decode(data);

                                    // The Base64 image is filled in only to build the request body
                                    // and is emptied right after the call, so no record written
                                    // back carries the image data.
                                    photo.base64 = ImageHelper.base64encode(image);
                                    photo.isSync = "false";

                                    String body = JsonConvert.SerializeObject(
                                        new syncHealthPhotoFormat()
                                        {
                                            t = CurrentUser.Token,
                                            data = new List<HealthPhoto>() { photo }
                                        },
                                        jsonSettings
                                    );

                                    IList<HealthPhoto> result = service.uploadHealthPhoto(body);
                                    photo.base64 = string.Empty;

                                    // A photo counts as uploaded only when the first returned
                                    // record has the same filename and isSync "true". Then the
                                    // local file is deleted and the server's record is stored. In
                                    // every other case the file stays and the record stays
                                    // "false", so the next run tries it again.
                                    if (result.Count > 0 && result[0].filename == photo.filename && result[0].isSync == "true")
                                    {
                                        FileHelper.delete(images_path + photo.filename);
                                        synced.Add(result[0]);
                                    }
                                    else
                                    {
                                        photo.isSync = "false";
                                        synced.Add(photo);
                                    }
                                } catch (Exception ex)
                                {
                                    photo.base64 = string.Empty;
                                    photo.isSync = "false";
                                    synced.Add(photo);
                                }
                            }

                            if (synced.Count > 0)
                            {
                                localService.updateValues(synced.Cast<Object>().ToList());
                            }
                        }
                    }
                } catch (Exception ex) { }
            });
        }

        public void setHealthDiaryLike(HealthDiary diary, String likeType, AppResultHandler handler)
        {
            Task.Factory.StartNew(() => {
                try
                {
                    // "NONE" becomes an empty like type. The last argument is then "1" when the
                    // like is cleared and "0" for any other value, so "NONE" sends an empty type
                    // with "1".
                    if (likeType == "NONE") likeType = string.Empty;

                    // There is no login check first. A missing CurrentUser throws inside the try
                    // and reaches the handler through Fail.
                    service.setHealthDiaryLike(CurrentUser.Token, diary.diary_id, likeType, String.IsNullOrEmpty(likeType) ? "1" : "0");
                    // The diary is saved locally only after the remote call returns, so a failed
                    // request leaves local data unchanged.
                    localService.setValue(HealthDiary.toDiaryData(CurrentUser, diary));
                    
                    Success(handler, null);
                } catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }

        /// <summary>
        /// Runs on the caller's thread and starts no task. It hands the diet and check photos to
        /// moveImages under their own type labels and ids, which are what uploadHealthPhoto later
        /// sends.
        /// </summary>
        public void saveHealthPhoto(HealthDiary diary, AppResultHandler handler)
        {
            if (diary.diet != null)
            {
                moveImages(diary.diet.id, "diet", diary.diet.photos);
            }

            if (diary.check != null)
            {
                moveImages(diary.check.id, "check", diary.check.photos);
            }
        }

        /// <summary>
        /// Copies each cached photo into the images folder, records it as unsynced, then deletes
        /// the cached copy. The file is matched by the name part of the URL, and the record stores
        /// that name part as filename.
        /// </summary>
        private void moveImages(String type_id, String type, IList<PhotoData> photos)
        {
            if (photos == null) return;

            String cache_path = DocumentFolder + "/cache/";
            String images_path = DocumentFolder + "/images/";
            String filename = "";

            foreach (PhotoData photo in photos)
            {
                // For a URL ending in ".../p/abc.jpg" the name is "abc.jpg", and that name is used
                // in both the cache folder and the images folder.
                filename = Path.GetFileName(photo.url);

                // Photos not present in the cache are skipped and get no record.
                if (FileHelper.exist(cache_path + filename))
                {
                    byte[] data = FileHelper.read(cache_path + filename);
                    // The copy is written before the cached file is deleted, so an error while
                    // writing leaves the cached copy in place.
                    FileHelper.write(images_path + filename, data);

                    localService.setValue(new HealthPhoto()
                    {
                        type = type,
                        filename = filename,
                        date_time = DateTime.Now.ToUniversalTime(),
                        isSync = "false",
                        type_id = type_id
                    });

                    FileHelper.delete(cache_path + filename);
                }

                FileHelper.exist(images_path + filename);
            }
        }

        public void setHealthDiaryMessage(User owner, string diary_id, string message, AppResultHandler handler)
        {
            // When not signed in, Fail runs at once on the caller's thread.
            if (CurrentUser == null || String.IsNullOrEmpty(CurrentUser.Token))
            {
                handler.Fail(new Exception("Current user hasn't login yet."));
                return;
            }

            Task.Factory.StartNew(() => {
                try
                {
                    String token = CurrentUser.Token;
                    service.setHealthDiaryMessage(token, diary_id, message);
                    // Related users are synced again before Success, so the handler runs only
                    // after both the message post and that sync have finished. A failure in either
                    // one goes to Fail.
                    _syncRelatedUsers();

                    Success(handler, null);
                } catch (Exception ex)
                {
                    Fail(handler, ex);
                }
            });
        }


        /// <summary>
        /// An empty URL returns without calling the handler at all. A URL already in Images is
        /// answered on the caller's thread, and the cast to T happens outside any try, so a
        /// mismatched T throws to the caller there. A new URL is downloaded and decoded on a task.
        /// </summary>
        public void loadImage<T>(String url, AppResultHandler<T> handler)
        {
            if (String.IsNullOrEmpty(url)) return;

            if (Images.ContainsKey(url))
            {
                Success(handler, (T)Images[url]);
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (HttpClient httpClient = new HttpClient()) {
                        HttpResponseMessage response = httpClient.GetAsync(url).Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            Fail(handler, new AppException("Unable to load image from " + url));
                            return;
                        }

                        byte[] IMAGEBUFFER = response.Content.ReadAsByteArrayAsync().Result;
                        Object IMAGE = ImageHelper.decode(IMAGEBUFFER);

                        if (IMAGE == null)
                        {
                            Fail(handler, new AppException("Unable to decode image from " + url));
                            return;
                        }

                        // Only images that decode successfully are cached, so a failed URL is
                        // fetched again on the next call.
                        Images[url] = IMAGE;
                        Success(handler, (T)IMAGE);
                    }
                } catch (Exception e)
                {
                    // Any exception on the download path, including a failed cast to T, is
                    // reported with the same load message.
                    Fail(handler, new AppException("Unable to load image from " + url));
                }
            });
        }

        /// <summary>
        /// Returns the response body, or null on any failure. The AppExceptions thrown inside are
        /// caught by this method's own catch, so a caller only ever sees null, never an exception.
        /// The request itself blocks on Result.
        /// </summary>
        public async Task<byte[]> loadBytes(String url)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    HttpResponseMessage response = httpClient.GetAsync(url).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        throw new AppException("Unable to load image from " + url);
                    }

                    Task<byte[]> IMAGEBUFFER = response.Content.ReadAsByteArrayAsync();

                    if (IMAGEBUFFER == null)
                    {
                        throw new AppException("Unable to decode image from " + url);
                    }

                    return await IMAGEBUFFER;
                }
            } catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Callback form of loadBytes. Failures reach handler.Fail as AppException, and the bytes
        /// are passed on raw, neither decoded nor cached in Images.
        /// </summary>
        public void loadBytes(String url, AppResultHandler<byte[]> handler)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (HttpClient httpClient = new HttpClient())
                    {
                        HttpResponseMessage response = httpClient.GetAsync(url).Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            Fail(handler, new AppException("Unable to load image from " + url));
                            return;
                        }

                        byte[] IMAGEBUFFER = response.Content.ReadAsByteArrayAsync().Result;

                        if (IMAGEBUFFER == null)
                        {
                            Fail(handler, new AppException("Unable to decode image from " + url));
                            return;
                        }

                        Success(handler, IMAGEBUFFER);
                    }
                }
                catch (Exception e)
                {
                    Fail(handler, new AppException("Unable to load image from " + url));
                }
            });
        }


    #region Fetech Health Data
        /// <summary>
        /// Chooses the service call from T; each listed type maps to one endpoint. BodyTemperature
        /// ignores the dates and asks for a count of "20". An unlisted T leaves result null, which
        /// ends in handler.Fail. Remote values are merged with unsynced local ones, then filtered
        /// and sorted newest first. On an AppException the method falls back to local values and
        /// then raises RemoteServiceNotAvailable.
        /// </summary>
        private void _fetchHealthData<T>(string token, User owner, DateTime start, DateTime end, bool isSaveLocal, AppResultHandler handler, Func<T,bool> filter)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    IList<T> result = null;

                    if (typeof(T) == typeof(BloodPressure))
                    {
                        result = (IList<T>)service.getBP(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(BloodSugar))
                    {
                        result = (IList<T>)service.getBG(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(Step))
                    {
                        result = (IList<T>)service.getStep(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(BodyFat))
                    {
                        result = (IList<T>)service.getBodyFat(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(BMI))
                    {
                        result = (IList<T>)service.getBMI(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(Pulse))
                    {
                        result = (IList<T>)service.getPulse(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(BodyTemperature))
                    {
                        result = (IList<T>)service.getTemperatureByCount(token, owner.Hid, "20");
                    }

                    if (typeof(T) == typeof(OffFat))
                    {
                        result = (IList<T>)service.getOffFat(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(BMR))
                    {
                        result = (IList<T>)service.getBMR(token, owner.Hid, start, end);
                    }

                    if (typeof(T) == typeof(MuscleRatio))
                    {
                        result = (IList<T>)service.getMuscleRatio(token, owner.Hid, start, end);
                    }

                    // This compares references, so a different User object with the same Hid skips
                    // this step. Items without a guid get a new one and are marked "false"; items
                    // that already have a guid are marked "true". They are then saved locally when
                    // isSaveLocal is set.
                    if (CurrentUser == owner)
                    {
                        foreach (object item in result)
                        {
                            MeasureValue data = item as MeasureValue;

                            bool hasGuid = !String.IsNullOrEmpty(data.guid);
                            data.guid = hasGuid ? data.guid : Guid.NewGuid().ToString();
                            data.isSync = hasGuid ? "true" : "false";
                        }

                        if (isSaveLocal)
                        {
                            localService.updateValues(result.Cast<Object>().ToList());
                        }
                    }

                    if (result == null) throw new IOException("Server Unavailable.");

                    foreach (T item in localService.getUnsyncedMeasureValuesByIdEqualsLocal<T>(start, end))
                    {
                        // A local unsynced item is added only when no remote item has its guid
                        // minus the "LOCAL-" prefix. A local "LOCAL-abc" matches a remote "abc"
                        // and is dropped, so the same reading is not listed twice.
                        if (item is MeasureValue && result.Where(p => { return (p as MeasureValue).guid == (item as MeasureValue).guid.Replace("LOCAL-", ""); }).Count() == 0)
                        {
                            result.Add(item);
                        }
                    }

                    //verify result with localHealthSteps.
                    if (typeof(T) == typeof(Step) && StepByToday != null && owner.Hid == CurrentUser.Hid)
                    {
                        foreach (T item in result)
                        {
                            if (item is Step)
                            {
                                Step step = item as Step;
                                // Today's step entry has the local date as yyyy-MM-dd for its
                                // guid, and its count is replaced with StepByToday.step, the
                                // device's own tally.
                                if (step.guid == DateTime.Now.ToString("yyyy-MM-dd") ) { step.step = StepByToday.step; }
                            }
                        }
                    }

                    List<T> list;

                    if (typeof(T) != typeof(BodyTemperature))
                    {
                        if (filter == null)
                        {
                            // The default filter excludes both ends, so a value stamped exactly at
                            // start or at end is dropped. BodyTemperature skips filtering and
                            // sorting and keeps the server's order.
                            filter = w => start < (w as MeasureValue).local_date_time && (w as MeasureValue).local_date_time < end;
                        }

                        list = result.Where(filter)
                                     .OrderByDescending(p => { return (p as MeasureValue).local_date_time; })
                                     .ToList();
                    }
                    else
                    {
                        list = result.ToList();
                    }

                    handler.Success(list);
                } catch (Exception ex) {
                    if (ex is AppException) {
                        // Offline path. It reads local values for the range only, without
                        // filtering by owner.
                        IList<T> local = localService.getMeasureValues<T>(start, end);
                        if (local == null)
                        {
                            handler.Fail(ex);
                        }


                        if (typeof(T) == typeof(Step) && StepByToday != null)
                        {
                            foreach (T item in local)
                            {
                                if (item is Step)
                                {
                                    Step step = item as Step;
                                    if (step.guid == DateTime.Now.ToString("yyyy-MM-dd")) { step.step = StepByToday.step; }
                                }
                            }
                        }

                        // The offline list is sorted by date_time, while the online list uses
                        // local_date_time.
                        List<T> result = local
                                    .OrderByDescending(p => { return (p as MeasureValue).date_time; })
                                    .ToList();

                        handler.Success(result);
                        // Listeners learn that the service is unreachable only after the handler
                        // has received the local data.
                        on(RemoteServiceNotAvailable);

                    } else
                    {
                        handler.Fail(ex);
                    }
                }
            });
        }

#endregion

        public void StartTest()
        {
        }

        /// <summary>
        /// The link is stored even when no user is signed in, so it waits to be read by
        /// nextRedirectPage after login. The event is raised only while a user is signed in.
        /// </summary>
        public void handleNotificationAction(NotificationInfo info)
        {
            _PathToRedirect = info.LinkURL;

            if (CurrentUser == null) return;

            on(PageRedirectRequired);
        }

        public void handleOpenUrl(String url)
        {
            // Same handling as a notification link: the URL waits for nextRedirectPage, and the
            // event fires only while someone is signed in.
            _PathToRedirect = url;

            if (CurrentUser == null) return;

            on(PageRedirectRequired);
        }

        public void NoticeToRefreshCurrentView()
        {
            if (CurrentUser == null) return;

            // Raised only when at least one subscriber is attached.
            if (ViewRefreshRequired != null)
            {
                ViewRefreshRequired(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hands out the pending path once: the first call returns it and clears it, and a second
        /// call returns null until a new link is stored.
        /// </summary>
        public String nextRedirectPage()
        {
            String redirectURL = this._PathToRedirect;
            _PathToRedirect = null;

            return redirectURL;
        }


    }
}
