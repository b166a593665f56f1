// Stand-in for MvvmCross.Localization.MvxLanguageConverter (MvvmCross 6.x): the bound IMvxLanguageBinder gives the text
// for the key passed as converter parameter.
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace MvvmCross.Localization
{
    public class MvxLanguageConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var binder = value as IMvxLanguageBinder;
            if (binder == null || parameter == null)
                return parameter;
            return binder.GetText(parameter.ToString());
        }
    }
}
