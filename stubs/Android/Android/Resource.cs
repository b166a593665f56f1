// Stand-in for Android's framework resources (Android.Resource.*): the ids apps use; the framework layouts and
// strings are files under stubs/Android/Resources (copied beside the host as Mono.Android/Resources).
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
            public const int Checkbox = 16908289;
            public const int Content = 16908290;
            public const int Empty = 16908292;
            public const int Home = 16908332;
            public const int Icon = 16908294;
            public const int List = 16908298;
            public const int Message = 16908299;
            public const int Summary = 16908304;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
            public const int Title = 16908310;
            public const int TabHost = 16908306;
            public const int Tabs = 16908307;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItemChecked = 17367045;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleListItemMultipleChoice = 17367056;
        }

        public sealed class String
        {
            public const int Cancel = 17039360;
            public const int No = 17039369;
            public const int Ok = 17039370;
            public const int Yes = 17039379;
        }

        public sealed class Color
        {
            public const int White = 17170443;
            public const int Black = 17170444;
            public const int Transparent = 17170445;
            public const int DarkerGray = 17170432;
            public const int HoloBlueLight = 17170450;
            public const int HoloGreenLight = 17170452;
            public const int HoloRedLight = 17170454;
            public const int HoloOrangeLight = 17170456;
        }

        /// <summary>
        /// This holds no ids, unlike Android's, which lists the framework drawables.
        /// </summary>
        public sealed class Drawable
        {
        }

        /// <summary>
        /// This holds no ids, unlike Android's, which lists the framework styles.
        /// </summary>
        public sealed class Style
        {
        }

        public sealed class Attribute
        {
            public const int StatePressed = 16842919;
        }

        public sealed class Animation
        {
            public const int FadeIn = 17432576;
            public const int FadeOut = 17432577;
        }
    }
}
