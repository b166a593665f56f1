// Stand-in for MvvmCross.Platforms.Android.Views.MvxAndroidViewsContainer (MvvmCross 6.x): view model type <-> view type
// (found in the view assemblies: the type of a view's ViewModel property, else the name "XView" -> "XViewModel"), the
// intents that carry a request ("MvxLaunchData" key into the pending requests) and the loading of an activity's view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public class MvxAndroidViewsContainer : IMvxAndroidViewModelRequestTranslator, IMvxAndroidViewModelLoader
    {
        public const string ExtrasKey = "MvxLaunchData";

        private static int _nextKey;
        private static readonly Dictionary<int, MvxViewModelRequest> PendingRequests = new Dictionary<int, MvxViewModelRequest>();

        private readonly IEnumerable<Assembly> _viewAssemblies;
        private Dictionary<Type, Type> _viewsByViewModel;
        private Dictionary<Type, Type> _viewModelsByView;

        public MvxAndroidViewsContainer(IEnumerable<Assembly> viewAssemblies)
        {
            _viewAssemblies = viewAssemblies;
        }

        private void EnsureLookup()
        {
            if (_viewsByViewModel != null)
                return;
            _viewsByViewModel = new Dictionary<Type, Type>();
            _viewModelsByView = new Dictionary<Type, Type>();
            var allTypes = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(SafeTypes).ToList();
            foreach (var viewType in _viewAssemblies.Distinct().SelectMany(SafeTypes))
            {
                if (viewType.IsAbstract || viewType.IsInterface || viewType.IsGenericTypeDefinition || !typeof(IMvxView).IsAssignableFrom(viewType))
                    continue;
                var viewModelType = ViewModelTypeOf(viewType, allTypes);
                if (viewModelType == null)
                    continue;
                _viewModelsByView[viewType] = viewModelType;
                if (!_viewsByViewModel.ContainsKey(viewModelType))
                    _viewsByViewModel[viewModelType] = viewType;
            }
        }

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static Type ViewModelTypeOf(Type viewType, List<Type> allTypes)
        {
            for (var t = viewType; t != null; t = t.BaseType)
            {
                var property = t.GetProperty("ViewModel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && typeof(IMvxViewModel).IsAssignableFrom(property.PropertyType) && !property.PropertyType.IsInterface && !property.PropertyType.IsAbstract)
                    return property.PropertyType;
            }
            var name = viewType.Name;
            if (name.EndsWith("View", StringComparison.Ordinal))
            {
                var wanted = name + "Model";
                return allTypes.FirstOrDefault(t => t.Name == wanted && typeof(IMvxViewModel).IsAssignableFrom(t) && !t.IsAbstract);
            }
            return null;
        }

        public Type GetViewType(Type viewModelType)
        {
            EnsureLookup();
            if (viewModelType != null && _viewsByViewModel.TryGetValue(viewModelType, out var viewType))
                return viewType;
            throw new KeyNotFoundException("Could not find view for " + viewModelType);
        }

        public Type GetViewModelType(Type viewType)
        {
            EnsureLookup();
            return viewType != null && _viewModelsByView.TryGetValue(viewType, out var viewModelType) ? viewModelType : null;
        }

        public Intent GetIntentFor(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType);
            var intent = new Intent(Application.Context, viewType);
            int key;
            lock (PendingRequests)
            {
                key = ++_nextKey;
                PendingRequests[key] = request;
            }
            // The extra holds only a key into an in-process static table, unlike MvvmCross, which
            // serializes the request itself into the intent. A request here is therefore lost if
            // the process is restarted before Load reads it.
            intent.PutExtra(ExtrasKey, key.ToString());
            return intent;
        }

        public (Intent intent, int key) GetIntentWithKeyFor(IMvxViewModel existingViewModelToUse, MvxViewModelRequest request)
        {
            var instanceRequest = new MvxViewModelInstanceRequest(existingViewModelToUse)
            {
                ParameterValues = request?.ParameterValues,
                PresentationValues = request?.PresentationValues
            };
            var intent = GetIntentFor(instanceRequest);
            return (intent, int.Parse(intent.GetStringExtra(ExtrasKey)));
        }

        public IMvxViewModel Load(Intent intent, IMvxBundle savedState, Type viewModelTypeHint)
        {
            MvxViewModelRequest request = null;
            var extra = intent?.GetStringExtra(ExtrasKey);
            if (extra != null && int.TryParse(extra, out var key))
            {
                lock (PendingRequests)
                {
                    PendingRequests.TryGetValue(key, out request);
                    PendingRequests.Remove(key);
                }
            }
            if (request == null)
            {
                if (viewModelTypeHint == null)
                    return null;
                request = MvxViewModelRequest.GetDefaultRequest(viewModelTypeHint);
            }
            return Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, savedState);
        }

        private static class Application
        {
            public static Context Context => global::Android.App.Application.Context;
        }
    }
}
