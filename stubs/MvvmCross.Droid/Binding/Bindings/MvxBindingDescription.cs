// Stand-in for MvvmCross.Binding.Bindings.MvxBindingDescription (MvvmCross 6.x): one binding - view property, source
// path, converter (+ parameter), fallback and mode.
using MvvmCross.Converters;

namespace MvvmCross.Binding.Bindings
{
    public class MvxBindingDescription
    {
        public string TargetName { get; set; }
        public string SourcePath { get; set; }
        public string ConverterName { get; set; }
        public IMvxValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object FallbackValue { get; set; }
        public object CommandParameter { get; set; }
        /// <summary>A source path whose value the bound command runs with (Tibet "CommandParameter(Command, Path)").</summary>
        public string CommandParameterPath { get; set; }
        public MvxBindingMode Mode { get; set; }
        /// <summary>A literal value bound instead of a source path (Swiss "Target 'text'").</summary>
        public object Literal { get; set; }
        public bool HasLiteral { get; set; }
    }
}
