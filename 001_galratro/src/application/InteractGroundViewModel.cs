/*
 * Loads the message list of the chosen owner page by page, adds each page to Messages and raises
 * MessageUpdated after each page or failure. A load starts on each view refresh from the core,
 * which reaches OnRefreshView only after initialize, or through GetMoreIfNeeded once
 * SetNeedsGetMore was called.
 */
using System;
using System.Collections.Generic;
using galratro.domain;
using System.Linq;

namespace galratro.application
{
	public class InteractGroundViewModel : ViewModelBase
	{
		public User Owner { get; set;}

		private int pageindex;
		private bool loading = false;
		public IList<HealthMessage> Messages { get; private set;}

		public string PageName {
			get{ return "互動圈內頁"; }
		}
				
		public InteractGroundViewModel (AppCore core) : base (core)
		{
			Messages = new List<HealthMessage> ();
		
			this.pageindex = 1;
		}

		public void changeOwner(string hid)
		{
			// Another user's hid must match a related user, because First throws when none does.
			if (ApplicationCore.CurrentUser.Hid != hid) {
				var master = ApplicationCore.RelatedUsers.Where (p => p.Hid == hid);
				Owner = master.First ();
			} else {
				Owner = ApplicationCore.CurrentUser;
			}
		}

		public void setMessageRead(String id,AppResultHandler handler)
		{
			ApplicationCore.setMessageRead (id, handler);
		}

		private bool _needsGetMore = false;

		public void SetNeedsGetMore ()
		{
			this._needsGetMore = true;
		}

		public void GetMoreIfNeeded ()
		{
			if (_needsGetMore) {
				more ();
			}
		}

		protected override void OnRefreshView (object sender, EventArgs e)
		{
			base.OnRefreshView (sender, e);

			more ();
		}

		void more(){
			if (Owner == null) {
				return;
			}

			// The loading flag is checked and set under the lock, so only one page request runs at
			// a time.
			lock (Messages) {
				if (loading) {
					return;
				}
				this.loading = true;
			}

			this.ApplicationCore.getMessageList (Owner.Hid, this.pageindex, new AppResultHandler () {

				Success = (result) => {

					IList<HealthMessage> messages = (IList<HealthMessage>)result;

					// An empty page turns off further loading through GetMoreIfNeeded. A non-empty
					// page advances pageindex, so after page 1 the next call asks for page 2.
					if (messages.Count == 0) {
						this._needsGetMore = false;
					}
					else {
						foreach (HealthMessage m in messages) {
							Messages.Add (m);
						}
						this.pageindex += 1;

						lock(Messages){
							on (MessageUpdated);	
						}

					}				
					this.loading = false;

				},
				Fail = (e) => {
					lock (Messages) {
						this.loading = false;
					 	on (MessageUpdated);
					}
					this.triggerException (e);
				}
			});
		}

		public event EventHandler MessageUpdated;

		public int getUserAge()
		{
			if (ApplicationCore.CurrentUser.Age <= 40) {
				return 16;
			}
			return 18;
		}
	}
}
