using Android.App;
using Android.OS;

namespace CYLEVAN.Droid
{
    // Shown while MainActivity downloads the data; MainActivity closes it with FinishActivity(7).
    [Activity(Theme = "@style/splashscreen", NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
