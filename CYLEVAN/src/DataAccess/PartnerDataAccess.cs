/*
 * Reads the partner table into an in-memory collection when constructed and writes through the
 * shared connection under App.masterCollisionLock.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	public class PartnerDataAccess
	{

		SQLiteConnection database;

		public PartnerDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				Partners = new ObservableCollection<Partner>(database.Table<Partner>());
			}
		}

		public ObservableCollection<Partner> Partners { get; set; }

		public Partner Get(int id)
		{
			// Searches the snapshot taken at construction, so rows inserted later are not found;
			// returns null when no partner has the id.
			return Partners.FirstOrDefault(partner => partner.Id == id);
		}

		// Insert multiple from a collection
		public void InsertMultiple(ObservableCollection<Partner> instances)
		{
			lock (App.masterCollisionLock)
			{
				// Partner ids are a plain primary key, so inserting an id that is already stored
				// fails; DataImport calls DeleteAll first.
				database.InsertAll(instances);
			}
		}


		public void DeleteAll()
		{
			lock (App.masterCollisionLock)
			{
				database.DeleteAll<Partner>();
				Partners.Clear();
			}
		}

	}
}
