/*
 * Fetches eight tables as JSON over HTTP, blocking the calling thread, and rewrites the SQLite
 * tables through the data access classes only after all eight have deserialized. Fetch turns each
 * model type name into a file name under the base address. App.isUpdating stays true across the
 * rewrite and is cleared in a finally block. The alerts icon is refreshed at the end, after a
 * success or after one of the caught errors.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CYLEVAN.DataAccess;
using CYLEVAN.Models;
using CYLEVAN.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(DataImport))]
namespace CYLEVAN.Droid.Helpers
{
    // Downloads the conference data, one JSON array per table, from the address in the
    // CYLEVAN_DATA_URL setting, and replaces the stored tables only when every file arrived.
    public class DataImport : IDataImport
    {
        public void Download()
        {
            var baseUrl = Environment.GetEnvironmentVariable("CYLEVAN_DATA_URL") ?? "http://localhost:8017/";
            // The catch filter covers only HTTP, timeout and JSON errors; any other exception,
            // including one from the database writes, reaches the caller and skips the icon
            // refresh.
            try
            {
                // A fetch that takes longer than 30 seconds throws TaskCanceledException, which
                // the filter below catches.
                using (var client = new HttpClient { BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromSeconds(30) })
                {
                    var timeslots = Fetch<Timeslot>(client);
                    var sessions = Fetch<Session>(client);
                    var rooms = Fetch<Room>(client);
                    var speakers = Fetch<Speaker>(client);
                    var partners = Fetch<Partner>(client);
                    var generalInfos = Fetch<GeneralInfo>(client);
                    var alerts = Fetch<Alert>(client);
                    var searchItems = Fetch<SearchItem>(client);

                    // The finally block below resets this to false even if a write throws.
                    App.isUpdating = true;
                    try
                    {
                        // Each data access constructor first reads the current rows into its
                        // collection; DeleteAll then empties both the table and that collection
                        // before the new rows go in.
                        var timeslotDA = new TimeslotDataAccess();
                        timeslotDA.DeleteAll();
                        timeslotDA.InsertMultiple(timeslots);
                        var sessionDA = new SessionDataAccess();
                        sessionDA.DeleteAll();
                        sessionDA.InsertMultiple(sessions);
                        var roomDA = new RoomDataAccess();
                        roomDA.DeleteAll();
                        roomDA.InsertMultiple(rooms);
                        var speakerDA = new SpeakerDataAccess();
                        speakerDA.DeleteAll();
                        speakerDA.InsertMultiple(speakers);
                        var partnerDA = new PartnerDataAccess();
                        partnerDA.DeleteAll();
                        partnerDA.InsertMultiple(partners);
                        // General info and alerts have auto-increment ids, which a plain insert
                        // would renumber; saving keeps the CMS ids that search items point at.
                        var generalInfoDA = new GeneralInfoDataAccess();
                        generalInfoDA.DeleteAll();
                        generalInfoDA.SaveMultiple(generalInfos);
                        var alertDA = new AlertDataAccess();
                        alertDA.DeleteAll();
                        alertDA.SaveMultiple(alerts);
                        var searchItemDA = new SearchItemDataAccess();
                        searchItemDA.DeleteAll();
                        searchItemDA.InsertMultiple(searchItems);
                    }
                    finally
                    {
                        App.isUpdating = false;
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is JsonException)
            {
                // A failed download keeps the stored data.
                Console.WriteLine("(data download failed: " + e.Message + ")");
            }
            // The icon then reflects whatever alerts are now in the table.
            Xamarin.Forms.DependencyService.Get<INotificationAlert>().UpdateAlertIcon();
        }

        static ObservableCollection<T> Fetch<T>(HttpClient client)
        {
            // GetAwaiter().GetResult() rethrows the original exception rather than an
            // AggregateException, which lets the type filter in Download match it. For Timeslot
            // the request is Timeslot.json.
            var json = client.GetStringAsync(typeof(T).Name + ".json").GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<ObservableCollection<T>>(json);
        }
    }
}
