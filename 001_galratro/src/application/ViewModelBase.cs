/*
 * A base for screen models. It holds the core and turns errors, success results and loading
 * changes into events. It links OnRefreshView to the core's refresh event from initialize until
 * release.
 */
using System;

namespace galratro.application
{
	public class ViewModelBase : IDisposable
	{
		public event EventHandler<string> ErrorOccured;
		private bool _isLoading = false;
		protected bool IsLoading
		{
			get{ return this._isLoading; }
			set { 
				// Raises Loading or Loaded before storing the value, and does so on every set,
				// even when the value does not change.
				if (value) {
					OnLoading ();
				} else {
					OnLoaded ();
				}
				this._isLoading=value;
			}
		}

		protected void triggerError(string message)
		{
			if (ErrorOccured != null) { 
				ErrorOccured(this, message);
			}
		}

		protected void on(EventHandler handler,EventArgs e)
		{
			if (handler != null) { 
				handler(this,e);
			}
		}
		protected void on(EventHandler handler)
		{
			on (handler, EventArgs.Empty);
		}

		public event EventHandler Success;
		protected void triggerSuccess(Object result)
		{
			if (Success != null) { 
				// The result is passed as the sender, with null event data.
				Success(result, null);
			}
		}

		protected AppCore ApplicationCore { get; private set; }

		public ViewModelBase(AppCore core)
		{
			ApplicationCore = core;
		}
		public void initialize(){
			ApplicationCore.ViewRefreshRequired += OnRefreshView;
		}
		public void release(){
			ApplicationCore.ViewRefreshRequired -= OnRefreshView;
		}
		protected virtual void OnRefreshView (object sender, EventArgs e)
		{			
		}

		public event EventHandler Loading;
		private void OnLoading ()
		{
			if (Loading != null) { 
				Loading (this, null);
			}
		}

		public event EventHandler Loaded;
		public Action NetworkLosted;
		private void OnLoaded ()
		{
			if (Loaded != null) { 
				Loaded (this, null);
			}
		}

		public void triggerException(Exception ex)
		{
			triggerError (ex.Message);
		}

		public virtual void Dispose()
		{
		}
	}
}
