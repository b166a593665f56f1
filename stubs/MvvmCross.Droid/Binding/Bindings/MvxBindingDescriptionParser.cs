// Stand-in for the MvvmCross 6.x "Swiss" binding parser of the MvxBind attribute:
//   "Target Source.Path, Converter=Name, ConverterParameter=x, FallbackValue=y, Mode=TwoWay; Target2 Path2"
// A source may be a quoted literal ('text'), a number, true/false/null, or empty ("." = the data context itself);
// of the Tibet form only "Target CommandParameter(Command.Path, Parameter.Path)" (the command run with the path's value).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MvvmCross.Binding.Bindings
{
    public static class MvxBindingDescriptionParser
    {
        public static IEnumerable<MvxBindingDescription> Parse(string text)
        {
            var result = new List<MvxBindingDescription>();
            if (string.IsNullOrWhiteSpace(text))
                return result;
            foreach (var part in Split(text, ';'))
            {
                var trimmed = part.Trim();
                if (trimmed.Length == 0)
                    continue;
                var pieces = Split(trimmed, ',');
                var head = pieces[0].Trim();
                var space = head.IndexOf(' ');
                var description = new MvxBindingDescription
                {
                    TargetName = space < 0 ? head : head.Substring(0, space),
                    Mode = MvxBindingMode.Default
                };
                var source = space < 0 ? "" : head.Substring(space + 1).Trim();
                if (TryLiteral(source, out var literal))
                {
                    description.HasLiteral = true;
                    description.Literal = literal;
                }
                else if (source.StartsWith("CommandParameter(") && source.EndsWith(")"))
                {
                    var args = Split(source.Substring(17, source.Length - 18), ',');
                    description.SourcePath = args[0].Trim();
                    description.CommandParameterPath = args[1].Trim();
                }
                else
                    description.SourcePath = source;
                for (int i = 1; i < pieces.Count; i++)
                {
                    var pair = pieces[i];
                    var eq = pair.IndexOf('=');
                    if (eq < 0)
                        continue;
                    var key = pair.Substring(0, eq).Trim();
                    var value = pair.Substring(eq + 1).Trim();
                    TryLiteral(value, out var parsed);
                    switch (key)
                    {
                        case "Converter": description.ConverterName = value; break;
                        case "ConverterParameter": description.ConverterParameter = parsed ?? value; break;
                        case "FallbackValue": description.FallbackValue = parsed ?? value; break;
                        case "CommandParameter": description.CommandParameter = parsed ?? value; break;
                        case "Mode": description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value, true); break;
                        default: MvxBindingLog.Warning("Unknown binding option {0} in '{1}'", key, text); break;
                    }
                }
                result.Add(description);
            }
            return result;
        }

        private static bool TryLiteral(string value, out object literal)
        {
            literal = null;
            if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0])
            {
                literal = value.Substring(1, value.Length - 2);
                return true;
            }
            if (value == "true" || value == "false")
            {
                literal = value == "true";
                return true;
            }
            if (value == "null")
                return true;
            if (value.Length > 0 && (char.IsDigit(value[0]) || value[0] == '-'))
            {
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) { literal = i; return true; }
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) { literal = d; return true; }
            }
            return false;
        }

        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            char quote = '\0';
            int depth = 0;
            foreach (var c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == separator && depth == 0)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }
    }
}
