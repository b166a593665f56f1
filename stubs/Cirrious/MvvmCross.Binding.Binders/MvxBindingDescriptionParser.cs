// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Parse.Binding.Swiss.MvxSwissBindingParser: reads
// "Target Source[, Converter=Name][, ConverterParameter=X][, FallbackValue=Y][, Mode=TwoWay]; Target2 Source2".
using System;
using System.Collections.Generic;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Bindings;

namespace Cirrious.MvvmCross.Binding.Binders
{
    public static class MvxBindingDescriptionParser
    {
        public static IList<MvxBindingDescription> Parse(string bindingText)
        {
            var descriptions = new List<MvxBindingDescription>();
            if (string.IsNullOrWhiteSpace(bindingText))
                return descriptions;
            // Splitting on ';' and ',' ignores quotes, so a separator inside a quoted value cuts
            // it short here, while the MvvmCross Swiss parser keeps quoted text whole.
            foreach (var rawPart in bindingText.Split(';'))
            {
                var part = rawPart.Trim();
                if (part.Length == 0)
                    continue;
                var pieces = part.Split(',');
                var head = pieces[0].Trim();
                var space = head.IndexOf(' ');
                var description = new MvxBindingDescription
                {
                    TargetName = space < 0 ? head : head.Substring(0, space).Trim(),
                    SourcePath = space < 0 ? "." : head.Substring(space + 1).Trim()
                };
                for (var i = 1; i < pieces.Length; i++)
                {
                    var option = pieces[i].Split(new[] { '=' }, 2);
                    var key = option[0].Trim();
                    // Every option value stays a string here, while the Swiss parser reads
                    // unquoted numbers and true or false as typed values.
                    var value = option.Length > 1 ? option[1].Trim().Trim('\'', '"') : string.Empty;
                    switch (key)
                    {
                        case "Converter":
                            description.Converter = Mvx.Resolve<MvxValueConverterRegistry>().Find(value);
                            break;
                        case "ConverterParameter":
                            description.ConverterParameter = value;
                            break;
                        case "FallbackValue":
                            description.FallbackValue = value;
                            break;
                        case "Mode":
                            description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value);
                            break;
                        default:
                            throw new FormatException("Unknown binding option '" + key + "' in: " + bindingText);
                    }
                }
                descriptions.Add(description);
            }
            return descriptions;
        }
    }
}
