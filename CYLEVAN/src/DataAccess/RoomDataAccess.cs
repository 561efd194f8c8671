/*
 * Follows the same pattern as the other table classes, here for rooms, with the snapshot sorted by
 * room name at load.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	public class RoomDataAccess
	{

		SQLiteConnection database;

		public RoomDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				// Sorted once here; InsertMultiple does not touch Rooms, so new rows appear only
				// in a new instance.
				Rooms = new ObservableCollection<Room>(database.Table<Room>().OrderBy(room => room.Name));
			}
		}

		public ObservableCollection<Room> Rooms { get; set; }

		public Room Get(int id)
		{
			// Returns null when no room in the snapshot has the id.
			return Rooms.FirstOrDefault(room => room.Id == id);
		}

		// Insert multiple from a collection
		public void InsertMultiple(ObservableCollection<Room> instances)
		{
			lock (App.masterCollisionLock)
			{
				database.InsertAll(instances);
			}
		}


		public void DeleteAll()
		{
			lock (App.masterCollisionLock)
			{
				database.DeleteAll<Room>();
				Rooms.Clear();
			}
		}

	}
}
