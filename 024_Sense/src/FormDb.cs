/*
 * Base for forms that edit one ClassDbDataset record through TextBoxDb and TextBoxFi children.
 * Read and ClearFields reset bChanged, update the dataset and call FillEdit, which copies each
 * field's value into its control. SaveDs asks the overridable Test for a failing field and saves
 * only when none is returned. Dataset has to be assigned in a derived constructor, since
 * InitDialog reports an error while it is still null.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using Android.Content;

namespace Sense
{
	public class FormDb : FormKeyb
	{
		public TextBoxDb ActField;
		public bool bChanged = false;
		bool bsetnextemptyfield = false;
		ClassKeyboard keyboard = null;
		ClassDbDataset dataset = null;
		TextBoxDb centralfield = null;
		TextBoxDb lastfocused = null;
		bool autonextplane = true;
		/// <summary>
		/// AutoNextPlane is copied from the app once here; Keyboard and CentralField start out
		/// null.
		/// </summary>
		public FormDb(ClassAppBase app, int theme) : base(app, theme)
		{
			InitializeComponent();
			Keyboard = null;
			CentralField = null;
			AutoNextPlane = app.AutoNextPlane;
		}
		/// <summary>
		/// Clears focus from the field recorded in LastFocused and forgets it before focusing the
		/// form itself.
		/// </summary>
		public async Task Focus()
		{
			if (LastFocused != null)
			{
				await LastFocused.ClearFocus();
			}
			LastFocused = null;
			await base.Focus();
		}
		public async override Task InitDialog()
		{
			await base.InitDialog();
			LastFocused = null;
			if (Dataset == null)
			{
				MessageBoxAttention.Show("Please define Dataset property in Constructor!", "Error");
			}
		}
		public bool SetNextEmptyField
		{
			get
			{
				return bsetnextemptyfield;
			}
			set
			{
				bsetnextemptyfield = value;
			}
		}
		public bool AutoNextPlane
		{
			get
			{
				return autonextplane;
			}
			set
			{
				autonextplane = value;
			}
		}
		public ClassKeyboard Keyboard
		{
			get
			{
				return keyboard;
			}
			set
			{
				keyboard = value;
			}
		}
		public ClassDbDataset Dataset
		{
			get
			{
				return dataset;
			}
			set
			{
				dataset = value;
			}
		}
		public TextBoxDb CentralField
		{
			get
			{
				return centralfield;
			}
			set
			{
				centralfield = value;
			}
		}
		public TextBoxDb LastFocused
		{
			get
			{
				return lastfocused;
			}
			set
			{
				lastfocused = value;
			}
		}
		/// <summary>
		/// Focus first moves to the enter button. On success bChanged is cleared, the dataset is
		/// saved and true is returned; otherwise the field returned by Test gets focus and false is
		/// returned.
		/// </summary>
		public async Task<bool> SaveDs()
		{
			this.btEnter.Focus();
			TextBoxDb field = await Test();
			if (field == null)
			{
				bChanged = false;
				Dataset.SaveDs();
				return true;
			}
			else
			{
				field.Focus();
				return false;
			}
		}
		public ClassDbField Field(string name)
		{
			return Dataset.Field(name);
		}
		/// <summary>
		/// Controls are matched by exact type, so subclasses of TextBoxDb or TextBoxFi are not
		/// filled.
		/// </summary>
		public virtual void FillEdit()
		{
			for (int x = 0; x < ChildCount; x++)
			{
				View control = this.GetChildAt(x);
				if (control.GetType() == System.Type.GetType("Sense.TextBoxDb"))
				{
					((TextBoxDb)control).Text = ((TextBoxDb)control).DbField.GetNoSpacesValue();
					// Right-aligned fields get the cursor moved to the end in a posted action,
					// which runs after the current work on the UI thread.
					if (((TextBoxDb)control).TextAlign == TextBoxMasked.HorizontalAlignment.Right)
					{
						this.Post(() =>
						{
							((TextBoxDb)control).SetSelection(((TextBoxDb)control).Text.Length);
						});
					}
				}
				if (control.GetType() == System.Type.GetType("Sense.TextBoxFi"))
				{
					((TextBoxFi)control).Text = ((TextBoxFi)control).DbField.GetNoSpacesValue();
				}
			}	
		}
		public virtual async Task Read()
		{
			bChanged = false;
			Dataset.Read();
			FillEdit();
		}
		public virtual void ClearFields()
		{
			bChanged = false;
			Dataset.ClearFields();
			FillEdit();
		}
		/// <summary>
		/// Validation hook that returns the first invalid field, or null to allow saving; the base
		/// accepts everything.
		/// </summary>
		protected virtual async Task<TextBoxDb> Test()
		{
			return null;
		}
		public virtual async Task MovePrev()
		{
		}
		public virtual async Task MoveNext()
		{
		}
		uint page = 0;
		public uint Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
			}
		}
		/// <summary>
		/// Tells each TextBoxDb and TextBoxFi child to show itself for the current Page, with the
		/// same exact type match as FillEdit.
		/// </summary>
		public virtual void ShowPage()
		{
			for (int x = 0; x < ChildCount; x++)
			{
				View control = this.GetChildAt(x);
				if (control.GetType() == System.Type.GetType("Sense.TextBoxDb"))
				{
					((TextBoxDb)control).ShowField(Page);
				}
				if (control.GetType() == System.Type.GetType("Sense.TextBoxFi"))
				{
					((TextBoxFi)control).ShowField(Page);
				}
			}
		}
		public virtual async Task Calc(string lastfield)
		{
			LastFocused = null;
		}
		public virtual async Task FieldEntered(string lastfield)
		{
		}
		public virtual void FieldEnteredEx(string lastfield)
		{
		}
		public virtual void ShowPageEx(ClassKeyboard keyb)
		{
		}
		void InitializeComponent()
		{
		}
	}
}
