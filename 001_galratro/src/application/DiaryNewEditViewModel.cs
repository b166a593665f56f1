/*
 * Backs the create-or-edit diary screen: initialDiary picks an existing diary by id, a new diary
 * linked to a measurement, or a blank one, and correctDiary then fills every missing section with
 * placeholders so the editor and photo methods can bind without null checks. Each path ends by
 * raising DiaryUpdated, while photo edits raise DiaryPhotosUpdated. On save, the clean steps strip
 * sections the user left untouched before the diary goes to the core. Owner must be set before any
 * initialDiary call, because new diaries take its Hid and loads are made on its behalf.
 */
using galratro.domain;
using System;
using System.Collections.Generic;

namespace galratro.application
{
    public class DiaryNewEditViewModel : ViewModelBase
    {
        public DiaryNewEditViewModel(AppCore core) : base(core)
        {
        }

        /// <summary>
        /// These four flags record whether each section was null in the diary as loaded, before
        /// correctDiary replaced it with a placeholder.
        /// </summary>
        public Boolean IsDietOriginalEmpty
        {
            get; private set;
        }

        public Boolean IsActivityOriginalEmpty
        {
            get; private set;
        }

        public Boolean IsMedicinetOriginalEmpty
        {
            get; private set;
        }

        public Boolean IsCheckOriginalEmpty
        {
            get; private set;
        }

        public HealthDiary Diary
        {
            get; private set;
        }

        public User Owner
        {
            get; set;
        }

        public event EventHandler DiaryUpdated;

        /// <summary>
        /// Creates a fresh diary when none is loaded, stamped with a new GUID, the current time in
        /// UTC and the Owner's hid; then guarantees that diet, activity, medicine and check exist
        /// and that both photo lists are non-null. Missing numbers are set to NaN rather than 0 so
        /// the clean methods can tell an unentered value from a real zero.
        /// </summary>
        private void correctDiary()
        {
            if (this.Diary == null)
            {
                this.Diary = new HealthDiary();
                this.Diary.diary_id = Guid.NewGuid().ToString();
                this.Diary.date_time = DateTime.Now.ToUniversalTime();
                this.Diary.hid = this.Owner.Hid;
            }

            // Read before the null check below, so the flag describes the incoming diary rather
            // than the placeholder.
            this.IsDietOriginalEmpty = this.Diary.diet == null;
            if (this.Diary.diet == null)
            {
                this.Diary.diet = new DiaryDiet();
                this.Diary.diet.id = Guid.NewGuid().ToString();
            }
            this.Diary.diet.photos = this.Diary.diet.photos ?? new List<PhotoData>();

            this.IsActivityOriginalEmpty = this.Diary.activity == null;
            if (this.Diary.activity == null)
            {
                this.Diary.activity = new DiaryActivity();
                this.Diary.activity.id = Guid.NewGuid().ToString();
                this.Diary.activity.time = double.NaN;
            }

            this.IsMedicinetOriginalEmpty = this.Diary.medicine == null;
            if (this.Diary.medicine == null)
            {
                this.Diary.medicine = new DiaryMedicinet();
                this.Diary.medicine.id = Guid.NewGuid().ToString();
            }

            this.IsCheckOriginalEmpty = this.Diary.check == null;
            if (this.Diary.check == null)
            {
                this.Diary.check = new DiaryCheck();
                this.Diary.check.id = Guid.NewGuid().ToString();
                this.Diary.check.a1c = double.NaN;
                this.Diary.check.total_cholesterol = double.NaN;
            }
            this.Diary.check.photos = this.Diary.check.photos ?? new List<PhotoData>();
        }

        /// <summary>
        /// A non-empty diary_id takes priority and loads the stored diary; otherwise, when
        /// measureType and json are both non-empty, a new diary is created that references the
        /// measurement; otherwise a blank new diary is raised at once.
        /// </summary>
        public void initialDiary(string diary_id, string measureType, string json)
        {
            if (!String.IsNullOrEmpty(diary_id))
            {
                initialDiary(diary_id);
                return;
            }
            else
            {
                if (!String.IsNullOrEmpty(measureType) && !String.IsNullOrEmpty(json))
                {
                    initialDiary(measureType, json);
                    return;
                }
                correctDiary();
                this.DiaryUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        private void initialDiary(string diary_id)
        {
            ApplicationCore.getHealthDiaryById(diary_id, this.Owner, new AppResultHandler<HealthDiary>
            {
                Success = result =>
                {
                    this.Diary = result;
                    this.correctDiary();
                    this.DiaryUpdated?.Invoke(this, EventArgs.Empty);
                },
                Fail = triggerException
            });
        }

        private void initialDiary(string measureType, string json)
        {
            MeasureValue measure = null;

            // Each recognised kind parses the json with its own type; these are separate ifs, but
            // a given string can match at most one of them.
            if (measureType == "BLOOD_PRESSURE")
            {
                measure = BloodPressure.fromJson(json);
            }
            if (measureType == "BLOOD_SUGAR")
            {
                measure = BloodSugar.fromJson(json);
            }
            if (measureType == "PULSE")
            {
                measure = Pulse.fromJson(json);
            }
            // correctDiary runs before the reference fields are set because Diary is still null at
            // this point and is created there.
            correctDiary();

            this.Diary.reference_kind = measureType;   
            this.Diary.reference_id = measure.guid;
            this.Diary.reference_value = measure;

            this.DiaryUpdated?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DiaryPhotosUpdated;

        /// <summary>
        /// type selects the section whose list receives the photo; any other value changes nothing,
        /// though DiaryPhotosUpdated is still raised.
        /// </summary>
        public void addPhoto(String type, PhotoData photo)
        {
            switch (type)
            {
                case "diet":
                    this.Diary.diet.photos.Add(photo);
                    break;
                case "check":
                    this.Diary.check.photos.Add(photo);
                    break;
                default:
                    break;
            }
            this.DiaryPhotosUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void removePhoto(String type, PhotoData photo)
        {
            switch (type)
            {
                case "diet":
                    this.Diary.diet.photos.Remove(photo);
                    break;
                case "check":
                    this.Diary.check.photos.Remove(photo);
                    break;
                default:
                    break;
            }
            this.DiaryPhotosUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The clean steps null out empty sections, so a diary with no emotion and every section
        /// empty is rejected with DIARY_SAVE_ERROR; otherwise it is marked "default" and sent to
        /// updateDiary, whose outcome reaches the caller's handler.
        /// </summary>
        public void save(AppResultHandler handler)
        {
            this.cleanDiet();
            this.cleanActivity();
            this.cleanMedicine();
            this.cleanCheck();

            if (String.IsNullOrEmpty(this.Diary.emotion_id) &&
               this.Diary.diet == null &&
               this.Diary.check == null &&
               this.Diary.activity == null &&
               this.Diary.medicine == null)
            {
                handler.Fail(new Exception("DIARY_SAVE_ERROR"));
                // The clean steps have just nulled the sections, so the placeholders are restored
                // to let editing continue after the rejection.
                this.correctDiary();
                return;
            }

            this.Diary.state = "default";
            ApplicationCore.updateDiary(this.Diary, this.Owner, handler);
            ApplicationCore.uploadHealthPhoto(null);
        }

        /// <summary>
        /// Counts the empty fields among type, comment and photos, and drops the section when all
        /// three are empty. An empty photo list becomes null even when the diet is kept; for
        /// example, type "", comment "rice" and no photos give count 2, so the diet survives with
        /// photos null.
        /// </summary>
        private void cleanDiet()
        {
            if (this.Diary.diet == null) return;

            int count = 0;
            if (String.IsNullOrEmpty(this.Diary.diet.type)) count++;
            if (String.IsNullOrEmpty(this.Diary.diet.comment)) count++;
            if (this.Diary.diet.photos != null && this.Diary.diet.photos.Count == 0)
            {
                this.Diary.diet.photos = null;
                count++;
            }

            if (count == 3) this.Diary.diet = null;
        }

        /// <summary>
        /// Drops the activity only when comment and type are empty and time is still NaN; a time of
        /// 0 counts as entered.
        /// </summary>
        private void cleanActivity()
        {
            if (this.Diary.activity == null) return;

            int count = 0;
            if (String.IsNullOrEmpty(this.Diary.activity.comment)) count++;
            if (String.IsNullOrEmpty(this.Diary.activity.type)) count++;
            if (double.IsNaN(this.Diary.activity.time)) count++;

            if (count == 3) this.Diary.activity = null;
        }

        /// <summary>
        /// Drops the medicine section when both compliance and comment are empty.
        /// </summary>
        private void cleanMedicine()
        {
            if (this.Diary.medicine == null) return;

            int count = 0;
            if (String.IsNullOrEmpty(this.Diary.medicine.compliance)) count++;
            if (String.IsNullOrEmpty(this.Diary.medicine.comment)) count++;

            if (count == 2) this.Diary.medicine = null;
        }

        /// <summary>
        /// Drops the check section only when all four conditions hold: both readings are NaN, the
        /// comment is empty and there are no photos.
        /// </summary>
        private void cleanCheck()
        {
            if (this.Diary.check == null) return;

            int count = 0;
            if (double.IsNaN(this.Diary.check.a1c)) count++;
            if (double.IsNaN(this.Diary.check.total_cholesterol)) count++;
            if (String.IsNullOrEmpty(this.Diary.check.comment)) count++;
            // Unlike cleanDiet a null list also counts as empty here.
            if (this.Diary.check.photos == null || this.Diary.check.photos.Count == 0)
            {
                this.Diary.check.photos = null;
                count++;
            }

            if (count == 4) this.Diary.check = null;
        }

        /// <summary>
        /// Hands the current diary and the caller's handler to the core unchanged; no local state
        /// is cleared here.
        /// </summary>
        public void delete(AppResultHandler handler)
        {
            ApplicationCore.deleteDiary(this.Diary, handler);
        }

        public void getWeatherInfo(double lat, double lng, AppResultHandler handler)
        {
            ApplicationCore.getWeatherInfo(lat, lng, handler);
        }

    }
}
