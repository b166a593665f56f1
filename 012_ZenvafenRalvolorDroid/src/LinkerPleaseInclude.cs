/*
 * Touches the events and properties of common widgets, collection and property change
 * notifications, commands and the property injector, so that these members count as used and the
 * linker keeps them. The method bodies only need to be referenced, not run.
 */
using Android.Runtime;
using Android.Widget;
using Cirrious.CrossCore.IoC;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;

namespace Zenvafen.Ralvolor.Droid
{
	/// <summary>
	/// Preserve with AllMembers tells the linker to keep every method here, so the references
	/// inside them count.
	/// </summary>
	[Preserve(AllMembers = true, Conditional = true)]
	public class LinkerPleaseInclude
	{
		public void Include(Button button)
		{
			// Appending an empty string reads and writes Text without changing it. The same
			// pattern is used below for Hint, Title and ContentDescription.
			button.Click += (s, e) => {
				button.Text = button.Text + "";
			};
		}
		public void Include(CheckBox checkBox)
		{
			checkBox.CheckedChange += (sender, args) => {
				checkBox.Checked = !checkBox.Checked;
			};
		}
		public void Include(Switch @switch)
		{
			@switch.CheckedChange += (sender, args) => {
				@switch.Checked = !@switch.Checked;
			};
		}
		public void Include(Android.Views.View view)
		{
			view.Click += (s, e) => {
				view.ContentDescription = view.ContentDescription + "";
			};
		}
		public void Include(TextView text)
		{
			text.TextChanged += (sender, args) => {
				text.Text = text.Text + "";
			};
			text.Hint = text.Hint + "";
		}
		public void Include(CheckedTextView text)
		{
			text.TextChanged += (sender, args) => {
				text.Text = text.Text + "";
			};
			text.Hint = text.Hint + "";
		}
		public void Include(CompoundButton cb)
		{
			cb.CheckedChange += (sender, args) => {
				cb.Checked = !cb.Checked;
			};
		}
		public void Include(SeekBar sb)
		{
			sb.ProgressChanged += (sender, args) => {
				sb.Progress = sb.Progress +1;
			};
		}
		public void Include(Android.App.Activity act)
		{
			act.Title = act.Title + "";
		}
		public void Include(INotifyCollectionChanged changed)
		{
			changed.CollectionChanged += (s, e) => { var test = string.Format("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex); };
		}
		public void Include(ICommand command)
		{
			// The handler references CanExecute and Execute as well as the event, passing a null
			// parameter.
			command.CanExecuteChanged += (s, e) => { if (command.CanExecute(null)) command.Execute(null); };
		}
		public void Include(MvxPropertyInjector injector)
		{
			// Assigning a new instance to the parameter references the constructor. The caller's
			// argument is not affected.
			injector = new MvxPropertyInjector();
		}
		public void Include(INotifyPropertyChanged changed)
		{
			changed.PropertyChanged += (sender, e) => { var test = e.PropertyName; };
		}
	}
}
