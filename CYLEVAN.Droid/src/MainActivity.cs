/*
 * Starts the Android side of a Xamarin.Forms app. OnCreate shows a splash activity, records the
 * screen size, picks the layouts and theme, schedules a periodic background refresh, starts a data
 * download and loads the shared App, then closes the splash. A shared-preferences flag shows the
 * help activity on first launch only.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.OS;
using CYLEVAN.Droid;
using CYLEVAN.Droid.Helpers;
using Android.Gms.Gcm;
using CYLEVAN.Droid.Services;
using Acr.UserDialogs;

namespace CYLEVAN.Droid
{
    [Activity(Label = "CYLEVAN 2017", MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/splashscreen", NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        // Launches custom splash screen activity
        protected override void OnCreate(Bundle bundle)
        {
            var intent = new Intent(this, typeof(SplashActivity));
            intent.SetFlags(ActivityFlags.NoAnimation);
            StartActivityForResult(intent, 7);
            // Converts pixels to density-independent units: 1080 px at density 3.0 gives 360, and
            // the cast truncates any fraction.
            App.ScreenWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            App.ScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            // These are set before base.OnCreate, which is where the Forms activity reads them.
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            Window.RequestFeature(WindowFeatures.ActionBar);
            SetTheme(Resource.Style.MainTheme);
            base.OnCreate(bundle);
            StartBackgroundDataRefreshService();
            Xamarin.Forms.Forms.Init(this, bundle);
            // Runs after Forms.Init, because DependencyService needs Forms to be set up first.
            Xamarin.Forms.DependencyService.Get<IDataImport>().Download();
            // The lambda looks up Forms.Context each time it is called, so dialogs use the current
            // activity.
            UserDialogs.Init(() => (Android.App.Activity)Xamarin.Forms.Forms.Context);

			LoadApplication(new CYLEVAN.App());

            // Request code 7 matches the splash started above, so the splash closes once the app
            // has loaded.
            FinishActivity(7);

            var preferences = Application.Context.GetSharedPreferences("CYLEVAN2017", FileCreationMode.Private);
            var hasBeenInitialised = preferences.GetBoolean("initialised", false);

            // The flag defaults to false when missing, so help appears only when no saved flag
            // exists.
            if (!hasBeenInitialised)
            {
                StartActivity(typeof(HelpActivity));
            }
            // The flag is written on every launch, and Commit saves it synchronously.
            var prefEditor = preferences.Edit();
            prefEditor.PutBoolean("initialised", true);
            prefEditor.Commit();
        }

        private void StartBackgroundDataRefreshService()
        {
            // The period is given in seconds, so 900 seconds is 15 minutes.
            var backgroundServiceTask = new PeriodicTask.Builder()
                    .SetPeriod(900) // every 15 minutes
                    .SetService(Java.Lang.Class.FromType(typeof(BackgroundService)))
                    .SetRequiredNetwork(NetworkState.Connected) // require network connection
                    .SetTag("com.welvetra.cylevan.cylevan") // tag our job so we can cancel it if needed
                    .Build();
            GcmNetworkManager.GetInstance(this).Schedule(backgroundServiceTask);
        }

    }
}
