/*
 * Loads speakers sorted by name and offers lookup by id, bulk insert and full delete under the
 * shared lock.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	public class SpeakerDataAccess
	{

		SQLiteConnection database;

		public SpeakerDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				Speakers = new ObservableCollection<Speaker>(database.Table<Speaker>().OrderBy(speaker => speaker.Name));
			}
		}

		public ObservableCollection<Speaker> Speakers { get; set; }

		public Speaker Get(int id)
		{
			// A linear search of the snapshot; returns null when the id is absent or was inserted
			// after construction.
			return Speakers.FirstOrDefault(speaker => speaker.Id == id);
		}

		// Insert multiple from a collection
		public void InsertMultiple(ObservableCollection<Speaker> instances)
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
				database.DeleteAll<Speaker>();
				// Clearing Speakers as well keeps this instance in step with the emptied table.
				Speakers.Clear();
			}
		}

	}
}
