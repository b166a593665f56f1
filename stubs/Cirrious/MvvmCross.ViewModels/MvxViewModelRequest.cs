// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxViewModelRequest: which view model to show and its Init values by name.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxViewModelRequest
    {
        /// <summary>
        /// MvvmCross v3 takes parameter and presentation bundles here; this stub takes one object
        /// and keeps no presentation values.
        /// </summary>
        public MvxViewModelRequest(Type viewModelType, object parameterValuesObject)
        {
            ViewModelType = viewModelType;
            ParameterValues = new Dictionary<string, string>();
            if (parameterValuesObject == null)
                return;
            if (parameterValuesObject is IDictionary<string, string> dictionary)
            {
                foreach (var pair in dictionary)
                    ParameterValues[pair.Key] = pair.Value;
                return;
            }
            foreach (var property in parameterValuesObject.GetType().GetProperties())
            {
                var value = property.GetValue(parameterValuesObject);
                ParameterValues[property.Name] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public Type ViewModelType { get; private set; }

        public IDictionary<string, string> ParameterValues { get; private set; }
    }
}
