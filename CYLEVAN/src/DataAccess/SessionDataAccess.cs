/*
 * Loads all sessions, unsorted, into a collection at construction and answers lookups by id and by
 * room from that snapshot.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	public class SessionDataAccess
	{

		SQLiteConnection database;

		public SessionDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				Sessions = new ObservableCollection<Session>(database.Table<Session>());
			}
		}

		public ObservableCollection<Session> Sessions { get; set; }

		public Session Get(int id)
		{
			return Sessions.FirstOrDefault(session => session.Id == id);
		}

		public ObservableCollection<Session> GetRoomSessions(int roomId)
		{
			// Filters in memory and returns a new collection in stored order, empty when the room
			// has no sessions.
			return new ObservableCollection<Session>(Sessions.Where(session => session.RoomId == roomId));
		}

		// Insert multiple from a collection
		public void InsertMultiple(ObservableCollection<Session> instances)
		{
			lock (App.masterCollisionLock)
			{
				// DataImport empties the table before calling this, since an id that is already
				// stored would clash with the primary key.
				database.InsertAll(instances);
			}
		}


		public void DeleteAll()
		{
			lock (App.masterCollisionLock)
			{
				database.DeleteAll<Session>();
				Sessions.Clear();
			}
		}

	}
}
