/*
 * Serves in-memory conference tables over HTTP and drives the app through the launcher's text
 * Screen for the tests derived from AppTest. The static constructor runs once: it points
 * XDG_DOCUMENTS_DIR and CYLEVAN_DATA_URL at per-run places and starts a thread that answers each
 * request from the static Tables. Each test instance then rebuilds Tables, so a test may change
 * them before calling Launch. Launch must come before Do, because Do uses the Screen that Launch
 * stores. Parallel runs are off for the assembly because every test shares Tables, the environment
 * variables and the activity stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CYLEVAN.DataAccess;
using Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYLEVAN.Tests
{
    // Starts the app through MainActivity as the launcher does, against conference data that the
    // test run serves itself on 127.0.0.1, with a Personal folder of its own. Day 1 is today: the
    // running timeslot 12 holds Keynote and Workshop, 11 comes before it and the break 13 after.
    public abstract class AppTest
    {
        /// <summary>
        /// Taken once when the type loads. Every slot time and alert date below is an offset from
        /// it, so slot 12 runs from an hour before Now to an hour after.
        /// </summary>
        protected static readonly int Now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        /// <summary>
        /// A new temporary folder each run, so preferences and files from earlier runs are not
        /// seen.
        /// </summary>
        static readonly string personal = Directory.CreateTempSubdirectory("cylevan").FullName;
        /// <summary>
        /// Static so the listener thread can read it. Each key is a table name as it appears as the
        /// file name in a request path.
        /// </summary>
        protected static Dictionary<string, JArray> Tables;
        protected Screen screen;

        static AppTest()
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", personal);
            // Binding to port 0 lets the system pick a free port. The socket is stopped right away
            // so that HttpListener can take that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Environment.SetEnvironmentVariable("CYLEVAN_DATA_URL", address);
            // Handles one request at a time, without end. IsBackground keeps this thread from
            // holding the test process open.
            new Thread(() => { while (true) Serve(listener.GetContext()); }) { IsBackground = true }.Start();
        }

        static void Serve(HttpListenerContext context)
        {
            // A request for /Session.json looks up "Session" and gets that table as JSON text. A
            // name with no table gets status 404 and no body.
            if (Tables.TryGetValue(Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath), out var table))
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(table.ToString()));
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }

        static JArray Rows(params object[] rows) => new JArray(rows.Select(JObject.FromObject));

        /// <summary>
        /// The start and end arguments are seconds from Now: Slot(13, 1, 3600, 7200, ...) starts
        /// one hour after Now and ends two hours after. The from and to arguments are fixed texts
        /// not derived from start and end.
        /// </summary>
        static object Slot(int id, int day, int start, int end, string from, string to, string type = "session", string description = "") =>
            new { Id = id, Day = day, StartTimestamp = Now + start, EndTimestamp = Now + end, StartTime = from, EndTime = to, Type = type, Description = description };

        /// <summary>
        /// The poll and Q&amp;A names come from the id, so talk 101 gets poll101 and qa101. Its
        /// body is one HTML paragraph naming the title.
        /// </summary>
        static object Talk(int id, string title, int timeslot, int room) =>
            new { Id = id, Title = title, Body = "<p>About " + title + "</p>", TimeslotId = timeslot, RoomId = room, SlidoPoll = "poll" + id, SlidoQnA = "qa" + id };

        /// <summary>
        /// Runs for each test, so a table a test alters or replaces is restored for the next one.
        /// </summary>
        protected AppTest()
        {
            // Days 2 and 3 start 86400 and 172800 seconds after Now, that is one and two days
            // later. Alert 91 is two days old and alert 92 one hour old. Partner 71 has an empty
            // stall number and room 52 a null topic.
            Tables = new Dictionary<string, JArray>
            {
                ["Timeslot"] = Rows(Slot(11, 1, -7200, -3600, "08:00", "09:00"), Slot(12, 1, -3600, 3600, "09:00", "11:00"),
                    Slot(13, 1, 3600, 7200, "11:00", "12:00", "break", "Coffee in the foyer"),
                    Slot(21, 2, 86400, 90000, "09:00", "10:00"), Slot(31, 3, 172800, 176400, "09:00", "10:00")),
                ["Session"] = Rows(Talk(101, "Keynote", 12, 51), Talk(102, "Workshop", 12, 52), Talk(103, "Early talk", 11, 51),
                    Talk(104, "Day two talk", 21, 52), Talk(105, "Day three talk", 31, 53)),
                ["Room"] = Rows(new { Id = 51, Name = "Main hall", Topic = "Keynotes", LevelName = "Level 1", Level = 1 },
                    new { Id = 52, Name = "Lab", Topic = (string)null, LevelName = "Level 2", Level = 2 },
                    new { Id = 53, Name = "Expo", Topic = "Stalls", LevelName = "Level 3", Level = 3 }),
                ["Speaker"] = Rows(new { Id = 62, Name = "Bo Lee", Body = "<p>Bo builds apps.</p>" }, new { Id = 61, Name = "Ana Novak", Body = "<p>Ana runs clouds.</p>" }),
                ["Partner"] = Rows(new { Id = 71, Title = "Acme", Type = "Sponsor", SponsorLevel = "Gold", StallNumber = "", Url = "https://acme.test/", Body = "<p>Acme body</p>" },
                    new { Id = 72, Title = "Bits", Type = "Exhibitor", SponsorLevel = "Silver", StallNumber = "7", Url = "https://bits.test/", Body = "<p>Bits body</p>" }),
                ["GeneralInfo"] = Rows(new { Id = 81, Title = "Venue", Body = "<p>Next to the station</p>", Image = "" }, new { Id = 443, Title = "Feedback", Body = "", Image = "" }),
                ["Alert"] = Rows(new { Id = 91, Title = "Old news", Body = "<p>Old body</p>", Date = Now - 172800 }, new { Id = 92, Title = "Fresh news", Body = "<p>Fresh body</p>", Date = Now - 3600 }),
                ["SearchItem"] = Rows(new { Id = 101, Title = "Keynote", Type = "Session", Terms = "keynote opening" },
                    new { Id = 61, Title = "Ana Novak", Type = "Speaker", Terms = "ana novak cloud" }, new { Id = 53, Title = "Expo", Type = "Room", Terms = "expo stalls" },
                    new { Id = 71, Title = "Acme", Type = "Partner", Terms = "acme sponsor" }, new { Id = 72, Title = "Bits", Type = "Partner", Terms = "bits stall" },
                    new { Id = 81, Title = "Venue", Type = "General info", Terms = "venue station" }, new { Id = 92, Title = "Fresh news", Type = "Alert", Terms = "fresh news" }),
            };
        }

        // Starts the app with no picks in My list, past the help screen of a first launch.
        protected string Launch()
        {
            // Forms.Context stays null until Forms.Init has run in this process. So the first
            // Launch of a run leaves the picks alone, and later ones delete every pick left by an
            // earlier test.
            if (Xamarin.Forms.Forms.Context != null)
            {
                var picks = new SelectedSessionDataAccess();
                picks.SelectedSessions.ToList().ForEach(picks.DeleteSelectedSession);
            }
            // Start finishes every running activity before starting the main one, so each Launch
            // begins from scratch.
            screen = Screen.Start();
            var text = screen.Render();
            // A first launch puts HelpActivity on top, which renders as its type name. Back
            // finishes it and returns the screen under it.
            return text.StartsWith("HelpActivity") ? screen.Do("back") : text;
        }

        /// <summary>
        /// Runs the commands in order and returns only the screen after the last one. With no
        /// commands it returns an empty string.
        /// </summary>
        protected string Do(params string[] commands) => commands.Aggregate("", (text, command) => screen.Do(command));

        // Forgets the shared preferences: the first-launch flag and the read alerts.
        protected static void Forget() => File.Delete(Path.Combine(personal, "CYLEVAN2017.prefs.json"));
    }
}
