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
            public const int Tabcontent = 16908305;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItem2 = 17367044;
            public const int SimpleListItemChecked = 17367045;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
            public const int SimpleListItemSingleChoice = 17367055;
            public const int SimpleListItemMultipleChoice = 17367056;
            public const int SelectDialogItem = 17367057;
            public const int SelectDialogSingleChoice = 17367058;
            public const int SimpleListItemActivated1 = 17367062;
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

        public sealed class Drawable
        {
            public const int IcDialogAlert = 17301543;
            public const int IcDialogInfo = 17301659;
            public const int IcDelete = 17301564;
            public const int IcMenuAdd = 17301555;
            public const int IcMenuDelete = 17301564;
            public const int IcMenuEdit = 17301566;
            public const int IcMenuSearch = 17301583;
            public const int IcMenuSave = 17301582;
            public const int IcMenuSend = 17301584;
            public const int IcMenuCamera = 17301559;
            public const int IcMenuGallery = 17301567;
            public const int IcMenuManage = 17301570;
            public const int IcMenuShare = 17301586;
        }

        public sealed class Style
        {
            public const int ThemeDeviceDefault = 16974120;
            public const int ThemeDeviceDefaultLight = 16974123;
            public const int ThemeHoloLightDialog = 16973939;
            public const int ThemeMaterialLightDialog = 16974393;
        }

        public sealed class Attribute
        {
            public const int StateChecked = 16842912;
            public const int StateEnabled = 16842910;
            public const int StateFocused = 16842908;
            public const int StatePressed = 16842919;
            public const int StateSelected = 16842913;
            public const int ActionBarSize = 16843499;
            public const int SelectableItemBackground = 16843534;
        }

        public sealed class Animation
        {
            public const int FadeIn = 17432576;
            public const int FadeOut = 17432577;
            public const int SlideInLeft = 17432578;
            public const int SlideOutRight = 17432579;
        }
    }
}
