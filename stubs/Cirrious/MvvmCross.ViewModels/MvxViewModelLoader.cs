// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxDefaultViewModelLocator: creates the view model with
// constructor injection, calls its Init methods with the request's values matched by parameter name, then Start.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            var initMethods = request.ViewModelType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == "Init" && m.ReturnType == typeof(void));
            foreach (var init in initMethods)
            {
                // Each parameter is converted on its own; MvvmCross v3 also fills the properties
                // of a single object parameter from the values.
                var arguments = init.GetParameters().Select(p => ReadArgument(p, request)).ToArray();
                try
                {
                    init.Invoke(viewModel, arguments);
                }
                catch (TargetInvocationException ex)
                {
                    throw ex.InnerException ?? ex;
                }
            }
            // MvvmCross v3 calls ReloadState with any saved state before Start.
            viewModel.Start();
            return viewModel;
        }

        private static object ReadArgument(ParameterInfo parameter, MvxViewModelRequest request)
        {
            string text;
            if (request.ParameterValues.TryGetValue(parameter.Name, out text) && text != null)
                return TypeDescriptor.GetConverter(parameter.ParameterType).ConvertFromInvariantString(text);
            if (parameter.HasDefaultValue)
                return parameter.DefaultValue;
            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }
    }
}
