/*
 * Keeps Android widget, MvvmCross and .NET members referenced from code, so the Xamarin linker
 * does not strip members that data binding may reach only through reflection. Each Include
 * overload reads, assigns or subscribes to the getters, setters, events and constructors of one
 * type. The Preserve attribute keeps the class and its overloads too. No shown code calls these
 * methods, so what matters is only the references in their bodies.
 */
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Android.Runtime;

namespace Express.Droid
{
    /// <summary>
    /// Linker please include.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class LinkerPleaseInclude
    {
        public void Include(ViewGroup viewGroup)
        {
            // Reading and reassigning the same value references both the Background getter and
            // setter without changing the view.
            viewGroup.Background = viewGroup.Background;
        }

        public void Include(EditText editText)
        {
            // The ?? "" fallback gives the setter a non-null value even when no error is set, and
            // still references both accessors.
            editText.Error = editText.Error ?? "";
        }

        public void Include(ToggleButton toggleButton)
        {
            toggleButton.TextOn = toggleButton.TextOn ?? "";
            toggleButton.TextOff = toggleButton.TextOff ?? "";
        }

        public void Include(Button button)
        {
            // Subscribing references the Click event's add accessor, and the handler body
            // references Text; adding 0 references the Alpha getter and setter while leaving the
            // value as it was.
            button.Click += (s, e) => button.Text = button.Text ?? "";
            button.Alpha += 0;
        }

        public void Include(CheckBox checkBox)
        {
            // The lambda body references the Checked getter and setter as well as the
            // CheckedChange event.
            checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
        }

        public void Include(Switch @switch)
        {
            @switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
        }

        public void Include(View view)
        {
            view.Click += (s, e) => view.ContentDescription = view.ContentDescription ?? "";
            // A second handler keeps LongClick referenced alongside Click.
            view.LongClick += (s, e) => view.ContentDescription = "";
        }

        public void Include(TextView text)
        {
            text.AfterTextChanged += (sender, args) => text.Text = text.Text ?? "";
            text.Hint = text.Hint ?? "";
        }

        public void Include(CheckedTextView text)
        {
            text.AfterTextChanged += (sender, args) => text.Text = text.Text ?? "";
            text.Hint = text.Hint ?? "";
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
        }

        public void Include(SeekBar sb)
        {
            // The += on Progress references both its getter and setter inside the ProgressChanged
            // handler.
            sb.ProgressChanged += (sender, args) => sb.Progress += 1;
        }

        public void Include(RadioGroup radioGroup)
        {
            // This references Check and the CheckedId property of the event arguments.
            radioGroup.CheckedChange += (sender, args) => radioGroup.Check(args.CheckedId);
        }

        public void Include(RadioButton radioButton)
        {
            radioButton.CheckedChange += (sender, args) => radioButton.Checked = args.IsChecked;
        }

        public void Include(RatingBar ratingBar)
        {
            // Adding 0.0f keeps the expression a float for the Rating setter.
            ratingBar.RatingBarChange += (sender, args) => ratingBar.Rating = 0.0f + ratingBar.Rating;
        }

        public void Include(Activity act)
        {
            act.Title = act.Title ?? "";
        }

        public void Include(
            System.Collections.Specialized.INotifyCollectionChanged changed)
        {
            // Formatting every NotifyCollectionChangedEventArgs property references each getter;
            // the resulting string is discarded.
            changed.CollectionChanged +=
                (s, e) => System.String.Format("{0}{1}{2}{3}{4}", e.Action,
                    e.NewItems, e.NewStartingIndex, e.OldItems,
                    e.OldStartingIndex);
        }

        public void Include(ICommand command)
        {
            // The handler references CanExecuteChanged, CanExecute and Execute together.
            command.CanExecuteChanged += (s, e) =>
            {
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                }
            };
        }

        public void Include(MvxPropertyInjector injector)
        {
            // This references the parameterless constructor; assigning to the parameter does not
            // affect the caller.
            injector = new MvxPropertyInjector();
        }

        public void Include(System.ComponentModel.INotifyPropertyChanged changed)
        {
            // The discard reads PropertyName only to reference its getter.
            changed.PropertyChanged += (sender, e) => { _ = e.PropertyName; };
        }

        // This shouldn't be called, it's just here for the Linker to include.
        public void Include(MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext context)
        {
            context.Dispose();
            new MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext().Dispose();
        }
        /// <summary>
        /// This references the constructor that takes a loader; the null first argument is never
        /// used at run time because the method is not called.
        /// </summary>
        public void Include(MvxNavigationService service, IMvxViewModelLoader loader) => 
            service = new MvxNavigationService(null, loader);

        /// <exclude/>
        public void Include(System.ConsoleColor color)
        {
            // These calls reference Console.Write, WriteLine and both ForegroundColor accessors.
            System.Console.Write("");
            System.Console.WriteLine("");
            color = System.Console.ForegroundColor;
            System.Console.ForegroundColor = System.ConsoleColor.Red;
            System.Console.ForegroundColor = System.ConsoleColor.Yellow;
            System.Console.ForegroundColor = System.ConsoleColor.Magenta;
            System.Console.ForegroundColor = System.ConsoleColor.White;
            System.Console.ForegroundColor = System.ConsoleColor.Gray;
            System.Console.ForegroundColor = System.ConsoleColor.DarkGray;
        }
    }
}
