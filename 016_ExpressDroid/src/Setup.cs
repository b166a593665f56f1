/*
 * Configures the MvvmCross application for Android. It builds the tab-aware view presenter and
 * registers services, logging and database components in the IoC container. It runs database
 * migrations before setup finishes, then registers the named value converters and custom target
 * bindings that layouts use in their binding expressions. MvvmCross calls these overrides during
 * setup. InitializeLastChance finishes all of its registrations before blocking on the migration
 * run.
 */
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using System.Collections.Generic;
using System.Linq;
using AndroidX.SwipeRefreshLayout.Widget;
using Express.Converters;
using Express.Droid.Converters;
using Express.Droid.Converters.JobSearchFilterIconConverters;
using Express.Droid.Converters.ListItemIndicator;
using Express.Droid.CustomBindings;
using Express.Droid.CustomBindings.CustomNumberPickerBindings;
using Express.Droid.CustomControls;
using Express.Droid.Presenters;
using Express.Droid.Services;
using Express.Droid.Services.ContextualHelp;
using Express.Droid.Services.Persistence;
using Express.Droid.Services.Support;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Migrations.Interfaces;
using Express.ViewModels;
using Express.Services;
using Express.Services.ContextualHelp;
using Express.Services.Persistence;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Converters;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.Platforms.Android.Presenters;
using Serilog;
using Express.Configuration;
using Serilog.Core;
using MvvmCross.Platforms.Android.Binding.Target;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics.Drawables;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;

namespace Express.Droid
{
    public class Setup : MvxAppCompatSetup<App>
    {
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // One presenter instance serves as both the Android view presenter and the
            // IPresenterHelper, so code resolving either interface gets the same object.
            var viewPresenter = new MvxTabsViewPresenter(AndroidViewAssemblies, new FragmentTypeLookup());
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewPresenter>(viewPresenter);
            Mvx.IoCProvider.RegisterSingleton<IPresenterHelper>(viewPresenter);
            return viewPresenter;
        }

        /// <summary>
        /// Setup waits here until migrations have finished, and an exception from them reaches
        /// the caller.
        /// </summary>
        protected override void InitializeLastChance()
        {
            // The base registrations run first, so the registrations below are added on top of
            // them and can replace any of theirs for the same interface.
            base.InitializeLastChance();

            // Convention registration: every type from CreatableTypes() whose name ends in
            // "Service" is registered against the interfaces it implements. Each is constructed on
            // first resolve.
            var allServiceTypes = CreatableTypes().EndingWith("Service").AsInterfaces();
            allServiceTypes.RegisterAsLazySingleton();

            // The logger is registered through a factory, so this configuration runs on the first
            // resolve of ILogger. Only then is IDatabaseLoggerService resolved for the SQLite
            // sink. Each event goes to the Android log and, through the sub-logger, to SQLite.
            Mvx.IoCProvider.RegisterSingleton<ILogger>(() => new LoggerConfiguration().WriteTo.AndroidLog()
            .WriteTo.Logger(lc => lc.WriteTo.SQLite(Mvx.IoCProvider.Resolve<IDatabaseLoggerService>()))
            .CreateLogger());

            // Lazy registration means the connection factories are built only when first resolved,
            // which for the migrator happens in the migration call below.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDatabaseConnectionFactory, DroidDatabaseConnectionFactory>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDebugDatabaseConnectionFactory, DroidDebugDatabaseConnectionFactory>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IKeyValueStoreService, DroidKeyValueStoreService>();

            // This registration is keyed by the concrete class and built immediately, unlike the
            // lazy interface registrations around it.
            Mvx.IoCProvider.RegisterSingleton(new DroidDebugDatabaseConnectionFactory());
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IContextualHelpPresenter, DroidContextualHelpPresenter>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMigrationAssemblyProvider, MigrationAssemblyProvider>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IProcessHUDService, DroidProcessHUDService>();
            // Task.Run moves the migration onto a thread-pool thread, so its awaits do not try to
            // resume on the thread that blocks here. GetAwaiter().GetResult() blocks and rethrows
            // the migration's own exception rather than an AggregateException.
            Task.Run(() => ExecuteDatabaseMigrations()).GetAwaiter().GetResult();
        }

        async Task ExecuteDatabaseMigrations()
        {
            // The migrator is resolved only here, after every registration above, so the
            // dependencies built for it can find what they need.
            var databaseMigrator = Mvx.IoCProvider.Resolve<IMigrator>();
            await databaseMigrator.ExecuteMigrationsAsync();
        }

        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get {
                // The base list is copied so the assembly holding MvxLanguageConverter can be
                // added. MvvmCross then makes converters from every listed assembly available by
                // name in bindings.
                var toReturn = base.ValueConverterAssemblies.ToList();
                toReturn.Add(typeof(MvxLanguageConverter).Assembly);
                return toReturn;
            }
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            // The base fill runs first. AddOrOverwrite then replaces any converter already held
            // under the same name, so these explicit names take precedence.
            base.FillValueConverters(registry);
            registry.AddOrOverwrite("SearchLocationIconVisibility", new SearchLocationVisibilityConverter());
            registry.AddOrOverwrite("CurrentLocationIconVisibility", new CurrentLocationVisibilityConverter());
            registry.AddOrOverwrite("KeywordIconVisibility", new KeywordVisibilityConverter());
            registry.AddOrOverwrite("RecentIconVisibility", new RecentVisibilityConverter());
            registry.AddOrOverwrite("JobPurpleActionVisibility", new JobPurpleActionVisibilityConverter());
            registry.AddOrOverwrite("ListItemIndicatorDetailsIconVisibility", new ListItemIndicatorDetailsIconVisibilityConverter());
            registry.AddOrOverwrite("ListItemIndicatorCheckedIconVisibility", new ListItemIndicatorCheckedIconVisibilityConverter());
            registry.AddOrOverwrite("DistanceValue", new DistanceValueConverter());
            registry.AddOrOverwrite("TimeSpanDateTime", new TimeSpanDateTimeConverter());
            registry.AddOrOverwrite("EnableTextColor", new EnableTextColorValueConverter());
            registry.AddOrOverwrite("SplatColor", new SplatColorValueConverter());
            registry.AddOrOverwrite("Base64ToImage", new Base64ToImageConverter());
            registry.AddOrOverwrite("FormFieldStatusDrawableSpinner", new FormFieldStatusDrawableSpinnerValueConverter());
            registry.AddOrOverwrite("FormFieldTextColor", new FormFieldTextColorValueConverter());
            registry.AddOrOverwrite("LocalPathToImage", new LocalPathToImageConverter(null));
            registry.AddOrOverwrite("SelectedFieldBackground", new SelectedFieldBackgroundColorConverter());
        }



        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // The base factories and the AppCompat helper's factories are registered before the
            // custom ones. Each custom entry maps a binding name on a given view type to a lambda
            // that creates a fresh binding for each view.
            base.FillTargetFactories(registry);
            MvxAppCompatSetupHelper.FillTargetFactories(registry);
            registry.RegisterCustomBindingFactory<CheckBox>("CheckedChanged", checkBox => new CheckBoxChangedBinding(checkBox));
            registry.RegisterCustomBindingFactory<TextView>(
                "TextStyle", textView => new TextStyleTextViewBinding(textView));
            registry.RegisterCustomBindingFactory<TextView>(
                "TextColor", textView => new MvxTextViewTextColorTargetBinding(textView));
            registry.RegisterCustomBindingFactory<TextView>(
                "BackgroundDrawableColor", textView => new TextViewBackgroundDrawableColorBinding(textView));
            registry.RegisterCustomBindingFactory<TextView>(
                "MaxEms", textview => new MvxTextViewMaxEmsTargetBinding(textview)
            );
            // PhoneFormattedText uses the caret-preserving EditText binding, whose cursor logic
            // depends on the view model returning formatted text.
            registry.RegisterCustomBindingFactory<EditText>(
                "PhoneFormattedText", editText => new PhoneFormattedTextTargetBinding(editText));
            registry.RegisterCustomBindingFactory<TextView>(
                "Validate", textView => new TextViewValidateBinding(textView));
            registry.RegisterCustomBindingFactory<FormFieldView>(
                "HeaderText", formFieldView => new HeaderTextFormFieldBinding(formFieldView));
            registry.RegisterCustomBindingFactory<FormFieldView>(
                "Text", formFieldView => new TextFormFieldBinding(formFieldView));
            registry.RegisterCustomBindingFactory<FormFieldView>(
                "Status", formFieldView => new CustomBindings.FormFieldViewBinding.StatusFormFieldBinding(formFieldView));
            registry.RegisterCustomBindingFactory<FormFieldView>(
                "EditTextCharLimit", formFieldView => new EditTextCharLimitFormFieldBinding(formFieldView));
            registry.RegisterCustomBindingFactory<FormFieldView>(
                "PhoneText", formFieldView => new PhoneTextFormFieldBinding(formFieldView));
            registry.RegisterCustomBindingFactory<FormFieldView>(
                "EditTextEnabled", formFieldView => new EditTextEnableFormFieldBinding(formFieldView));
            registry.RegisterCustomBindingFactory<CustomNumberPickerView>(
                "CurrentValueBind", mvxNumberPiacker => new CustomNumberPickerCurrentItemBinding(mvxNumberPiacker));
            registry.RegisterCustomBindingFactory<CustomNumberPickerView>(
                "Items", mvxNumberPiacker => new CustomNumberPickerItemsBinding(mvxNumberPiacker));
            registry.RegisterCustomBindingFactory<CustomNumberPickerView>(
                "SelectionCommand", numberPicker => new CustomNumberPickerSelectionCommandBinding(numberPicker));
            registry.RegisterCustomBindingFactory<View>(
                "Touch", view => new MvxViewTouchBinding(view));
        }
    }
}
