// The resource ids of Resources/, as aapt numbers them (package 0x7f; attr 01, drawable 02,
// layout 03, style 04).
namespace CYLEVAN.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int help = 0x7f020000;
            public const int icon = 0x7f020001;
            public const int icon__add = 0x7f020002;
            public const int icon__added = 0x7f020003;
            public const int icon__alerts = 0x7f020004;
            public const int icon__alerts_new = 0x7f020005;
            public const int map__level1 = 0x7f020006;
            public const int map__level2 = 0x7f020007;
            public const int map__level3 = 0x7f020008;
            public const int splash = 0x7f020009;
        }

        public partial class Layout
        {
            public const int Help = 0x7f030000;
            public const int Tabbar = 0x7f030001;
            public const int Toolbar = 0x7f030002;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f040000;
            public const int splashscreen = 0x7f040001;
        }
    }
}
