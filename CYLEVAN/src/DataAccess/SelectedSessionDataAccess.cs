/*
 * Stores the sessions the user picked, keeping a collection sorted by start time at load and
 * mirroring each insert and delete into it under the shared lock.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	public class SelectedSessionDataAccess
	{

		SQLiteConnection database;

		public SelectedSessionDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				SelectedSessions = new ObservableCollection<SelectedSession>(database.Table<SelectedSession>().OrderBy(selectedSession => selectedSession.StartTimestamp));
			}
		}

		public ObservableCollection<SelectedSession> SelectedSessions { get; set; }

		public int SaveSelectedSession(SelectedSession selectedSession)
		{
			lock (App.masterCollisionLock)
			{
				// Insert fills the auto-increment Id on the object, so the id can be returned
				// right after.
				database.Insert(selectedSession);
				// Appended at the end, so the collection is out of start order until a new
				// instance loads it.
				SelectedSessions.Add(selectedSession);
				return selectedSession.Id;
			}
		}

		public void DeleteSelectedSession(SelectedSession selectedSession)
		{
			lock (App.masterCollisionLock)
			{
				database.Delete<SelectedSession>(selectedSession.Id);
				// Remove matches by reference, so the collection loses only the same object that
				// is in it.
				SelectedSessions.Remove(selectedSession);
			}
		}

		// Deletes every pick of this timeslot.
		public void ClearTimeslot(int timeslotId)
		{
			lock (App.masterCollisionLock)
			{
				database.Table<SelectedSession>().Delete(selectedSession => selectedSession.TimeslotId == timeslotId);
				// ToList copies the matches first; removing items while enumerating the live Where
				// query would throw because the collection changed.
				foreach (var selectedSession in SelectedSessions.Where(s => s.TimeslotId == timeslotId).ToList())
				{
					SelectedSessions.Remove(selectedSession);
				}
			}
		}
	}
}
