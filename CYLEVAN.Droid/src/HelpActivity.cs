using Android.App;
using Android.OS;

namespace CYLEVAN.Droid
{
    // The help screen MainActivity opens on the first launch.
    [Activity(Label = "Help")]
    public class HelpActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Help);
        }
    }
}
