/*
 * Tests of start-up and background updates: the splash then the tab screen, help on first launch,
 * the periodic download task, and keeping stored data when a download fails. They check
 * activities, the scheduled task and the data access classes as well as the rendered text.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Gms.Gcm;
using CYLEVAN.DataAccess;
using CYLEVAN.Droid;
using Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CYLEVAN.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void StartShowsTheSplashThenTheTabsFilledWithTheDownloadedData()
        {
            // The splash reports its start and finish on the console, so output is captured here.
            // The writer is restored in finally so later tests are unaffected.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            string text;
            try { text = Launch(); } finally { Console.SetOut(console); }

            Assert.Contains("(started SplashActivity)\n(finished SplashActivity)", output.ToString());
            // Once the splash has finished, only the main activity remains.
            Assert.IsType<MainActivity>(Activity.Stack.Single());
            Assert.StartsWith("*Program* | Map | Speakers | Info\n# Program", text);
            Assert.Contains("• Keynote [Q&A]", text);
            Assert.Equal(new[] { "Ana Novak", "Bo Lee" }, new SpeakerDataAccess().Speakers.Select(s => s.Name));

            // The app is built again while the background task replaces the tables.
            App.isUpdating = true;
            try { Assert.IsType<MainPage>(new App().MainPage); } finally { App.isUpdating = false; }
        }

        [Fact]
        public void HelpShowsOnTheFirstLaunchOnly()
        {
            Forget();
            // After Forget, the first start shows the help screen and the next goes to the tabs.
            Assert.Equal("HelpActivity (layout Help)", Screen.Start().Render());
            Assert.StartsWith("*Program*", Screen.Start().Render());
        }

        [Fact]
        public void TheBackgroundTaskDownloadsTheDataAgainEvery900Seconds()
        {
            Launch();
            var manager = GcmNetworkManager.GetInstance(null);
            var task = manager.Scheduled["com.welvetra.cylevan.cylevan"];
            // The task repeats every 900 seconds and runs only with a network connection.
            Assert.Equal(900, task.Period);
            Assert.Equal(NetworkState.Connected, task.RequiredNetwork);

            Tables["Speaker"].Add(JObject.FromObject(new { Id = 63, Name = "Cy New", Body = "" }));
            // Running the task by hand downloads the edited tables, so the added speaker gets
            // stored.
            Assert.Equal(GcmNetworkManager.ResultSuccess, manager.Run(task));
            Assert.Contains(new SpeakerDataAccess().Speakers, s => s.Name == "Cy New");
        }

        [Fact]
        public void AFailedDownloadKeepsTheStoredData()
        {
            Launch();
            Tables["Speaker"].Clear();
            // With the Alert table removed, the next download fails, and the emptied Speaker table
            // must not replace the stored speakers.
            Tables.Remove("Alert");
            Launch();
            Assert.Contains("• Ana Novak", Do("tap Speakers"));
        }

        [Fact]
        public void ChangingTabPopsTheTabToItsRoot()
        {
            Launch();
            Assert.Contains("# Keynote", Do("tap Program", "tap Keynote"));
            // Switching tabs away and back shows the Program tab's root, not the session page.
            Assert.Contains("# Program", Do("tap Map", "tap Program"));
        }
    }
}
