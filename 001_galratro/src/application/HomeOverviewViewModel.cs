/*
 * Feeds a home screen for one user, Owner: a list of health messages, a health recommendation, and
 * that user's latest measurements ordered by target disease. Each view refresh syncs the overview
 * and reloads messages and the recommendation. Results arrive through callbacks that raise
 * MessageUpdated or HealthRecommendationUpdate, and the measurement lists are rebuilt from
 * Owner.Overview on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;

namespace galratro.application {
	public class HomeOverviewViewModel : ViewModelBase {
		private bool loading;
		public event EventHandler MessageUpdated;
		public event EventHandler HealthRecommendationUpdate;

		public User Owner { get; set; }
		public HealthRecommendation Recommendation { get; private set; }
		
		public IList<HealthMessage> Messages { get; private set; }


		public UserTargetdisease TargetDisease {
			get {
				// Without an overview, the owner's own stored disease is used (a followed member's
				// comes with the relation list).
				if (Owner.Overview == null) {
						return Owner.targetdisease;
				}
				return Owner.Overview.TargetDisease;
			}
		}

		/// <summary>
		/// Maps each target disease to indexes into MeasureValuesWithType: 0 blood sugar, 1 blood
		/// pressure, 2 pulse, 3 step, 4 BMI, 5 body fat, 6 weight.
		/// </summary>
		IDictionary<Enum, List<int>> ValuesSequence;

		public List<MeasureValueWithType> MeasureValuesWithSequence {
			get {
				// A disease with no entry in ValuesSequence throws KeyNotFoundException.
				return ValuesSequence[TargetDisease].Select(i => {
					return MeasureValuesWithType[i];
				}).ToList();
			}
		}

		public List<MeasureValueWithType> MeasureValuesWithSort {
			get {
				var values = new List<MeasureValueWithType>(MeasureValuesWithSequence);
				// Drops the first entry, then moves missing values to the end, with each group
				// keeping its order. Example for blood pressure with no pulse: pressure, pulse,
				// sugar, step, BMI becomes sugar, step, BMI, pulse.
				values = values.GetRange(1, values.Count - 1);
				var noRecordValues = values.Where(m => m.value == null);
				values = values.Where(m => m.value != null).ToList();
				values.AddRange(noRecordValues);
				return values;
			}
		}

		public User getUser(string hid) {
			if (ApplicationCore.CurrentUser.Hid.Equals(hid)) {
				return ApplicationCore.CurrentUser;
			}
			// Null when neither the current user nor any related user has this hid.
			return ApplicationCore.RelatedUsers.Where(p => p.Hid.Equals(hid)).FirstOrDefault();
		}

		private IList<MeasureValueWithType> MeasureValuesWithType {
			get {
				var values = new List<MeasureValueWithType>();
				values.Add(new MeasureValueWithType {value = Owner.Overview?.bgdata ?? null, type = typeof(BloodSugar)});
				values.Add(new MeasureValueWithType {value = Owner.Overview?.bpdata ?? null, type = typeof(BloodPressure)});
				values.Add(new MeasureValueWithType {value = Owner.Overview?.pulsedata ?? null, type = typeof(Pulse)});
				values.Add(new MeasureValueWithType {value = Owner.Overview?.stepdata ?? null, type = typeof(Step)});
				values.Add(new MeasureValueWithType {value = Owner.Overview?.bmidata ?? null, type = typeof(BMI)});
				values.Add(new MeasureValueWithType {value = Owner.Overview?.body_fatdata ?? null, type = typeof(BodyFat)});
				// Weight has no entry of its own; it is built from the BMI record's weight and
				// local time.
				values.Add(new MeasureValueWithType {value = Owner.Overview != null && Owner.Overview.bmidata != null ? new Weight {weight = Owner.Overview.bmidata.weight, date_time = Owner.Overview.bmidata.local_date_time} : null, type = typeof(Weight)});

				return values;
			}
		}
		public bool IsSelf {
			get {
				return ApplicationCore.CurrentUser != null && ApplicationCore.CurrentUser.Equals(Owner);
			}
		}
		public HomeOverviewViewModel(AppCore core) : base(core) {
			Messages = new List<HealthMessage>();
			ValuesSequence = new Dictionary<Enum, List<int>> {
				{UserTargetdisease.BloodPressure, new List<int>{1, 2, 0, 3, 4}},
				{UserTargetdisease.BloodSugar, new List<int>{0, 1, 3, 4}},
				{UserTargetdisease.BMI, new List<int>{4, 6, 3}},
			};
			// Unknown shares the blood pressure order, using the same list object.
			ValuesSequence.Add(UserTargetdisease.Unknown, ValuesSequence[UserTargetdisease.BloodPressure]);
		}

		protected override void OnRefreshView(object sender, EventArgs e) {
			base.OnRefreshView(sender, e);
			syncOverView();
			getLatestMessage();
			RecommendationUpdate();
		}

		public void getLatestMessage() {
			if (Owner == null) {
				return;
			}
			// The lock guards the loading flag so that only one request is in flight; calls made
			// meanwhile return at once.
			lock (Messages) {
				if (loading) {
					return;
				} else {
					loading = true;
				}
			}
            ApplicationCore.getMessageList (Owner.Hid, 0, new AppResultHandler {
				Success = (result) => {
					Messages.Clear();
					foreach (var r in (IList<HealthMessage>)result) {
						Messages.Add(r);
					}
					lock (Messages) {
						loading = false;
						on(MessageUpdated);
					}
				},	
				Fail = (e) => {
					lock (Messages) {
						loading = false;
						on(MessageUpdated);
					}
					triggerException(e);
				}
			});
		}

		public void syncOverView() {
			IsLoading = true;
			ApplicationCore.syncOverview(Owner);
			
		}

		public void RecommendationUpdate() {
			IsLoading = true;
			if (Owner == null) {
				return;
			}
            ApplicationCore.getHealthRecommendation(Owner.Hid, "8", new AppResultHandler() {
                Success = result => {
                    Recommendation = (HealthRecommendation)result;
                    on(HealthRecommendationUpdate);
                    IsLoading = false;
                },
                Fail = ex => {
                    IsLoading = false;
                }
            });
		}

	    public int getUserAge() {
	        // An age of 40 or less gives 16, and any older age gives 18.
	        if (ApplicationCore.CurrentUser.Age <= 40)
	            return 16;
	        return 18;
	    }

		public void setMessageRead(string id, AppResultHandler handler) {
			ApplicationCore.setMessageRead(id, handler);
		}

		public bool PointIsWithinCircle(
			double circleRadius,
			double circleCenterPointX,
			double circleCenterPointY,
			double pointToCheckX,
			double pointToCheckY) {
			
			// Compares the squared distance with the squared radius, so no square root is needed.
			// The test is strict: with radius 5 at (0,0), the point (3,4) counts as outside, since
			// 25 is not less than 25.
			return (Math.Pow(pointToCheckX - circleCenterPointX, 2) +
			Math.Pow(pointToCheckY - circleCenterPointY, 2)) <
			Math.Pow(circleRadius, 2);
		}
	}
}
