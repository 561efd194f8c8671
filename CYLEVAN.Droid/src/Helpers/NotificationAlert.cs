/*
 * Tracks which alerts the user has read as a string set of ids in private shared preferences, and
 * swaps the image of every registered alert button between the plain icon and the new-alerts icon.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using CYLEVAN.DataAccess;
using CYLEVAN.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(NotificationAlert))]
namespace CYLEVAN.Droid.Helpers
{
    // Keeps the ids of read alerts in the shared preferences; the alerts icon is the "new" one
    // while any stored alert is unread.
    public class NotificationAlert : INotificationAlert
    {
        const string readAlertsKey = "readAlerts";

        ISharedPreferences Preferences()
        {
            return Application.Context.GetSharedPreferences("CYLEVAN2017", FileCreationMode.Private);
        }

        public void MarkAlertRead(int id)
        {
            var preferences = Preferences();
            // Copied into a new set because Android forbids changing the set GetStringSet returns;
            // Add then reports whether the id was new, and only then is the preference written.
            var readIds = new HashSet<string>(preferences.GetStringSet(readAlertsKey, new List<string>()));
            if (readIds.Add(id.ToString()))
            {
                preferences.Edit().PutStringSet(readAlertsKey, readIds).Commit();
            }
            UpdateAlertIcon();
        }

        public void UpdateAlertIcon()
        {
            var readIds = Preferences().GetStringSet(readAlertsKey, new List<string>());
            // Example: stored alerts "3" and "5" with the read set {"3"} leave "5" unread and
            // select the new icon; with no stored alerts Any is false and the plain icon is used.
            var anyUnread = new AlertDataAccess().GetAlertIdStrings().Any(id => !readIds.Contains(id));
            App.currentAlertIcon = anyUnread ? "icon__alerts_new.png" : "icon__alerts.png";
            foreach (var button in App.subNavAlertButtons.Values)
            {
                button.Image = App.currentAlertIcon;
            }
        }
    }
}
