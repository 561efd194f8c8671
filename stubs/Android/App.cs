// Stand-in for the Android host's Android.App and Android.Content types: activities are created
// and get OnCreate, kept on one stack, and finished; started and finished activities are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        // The running activities, the top one last.
        public static readonly List<Activity> Stack = new List<Activity>();

        Activity starter;
        int requestCode = -1;

        public Window Window { get; } = new Window();
        public Resources Resources { get; } = new Resources();
        public int ThemeResource { get; private set; }
        public int ContentViewResource { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal static void Create(Intent intent, Activity starter, int requestCode)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.starter = starter;
            activity.requestCode = requestCode;
            Stack.Add(activity);
            Console.WriteLine("(started " + intent.Component.Name + ")");
            // OnCreate runs at once inside the starting call. On Android, starting an activity
            // returns first, and OnCreate follows later on the main thread.
            activity.OnCreate(null);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Create(intent, this, requestCode);
        }

        public void FinishActivity(int requestCode)
        {
            Stack.FirstOrDefault(a => a.starter == this && a.requestCode == requestCode)?.Finish();
        }

        public void Finish()
        {
            if (Stack.Remove(this))
                Console.WriteLine("(finished " + GetType().Name + ")");
        }

        public void SetTheme(int resId)
        {
            ThemeResource = resId;
        }

        public void SetContentView(int layoutResId)
        {
            ContentViewResource = layoutResId;
        }
    }

    public class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }

    public class DisplayMetrics
    {
        /// <summary>
        /// These are fixed screen values, while Android reports the device's own size and density.
        /// </summary>
        public int WidthPixels { get; } = 1080;
        public int HeightPixels { get; } = 1920;
        public float Density { get; } = 3;
    }
}

namespace Android.Views
{
    public enum WindowFeatures { ActionBar = 8 }

    public class Window
    {
        public List<WindowFeatures> Features { get; } = new List<WindowFeatures>();

        public bool RequestFeature(WindowFeatures feature)
        {
            Features.Add(feature);
            // This always accepts the feature. Android's RequestFeature throws once content has
            // been set.
            return true;
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
    public enum LaunchMode { SingleTop = 1 }
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
}
