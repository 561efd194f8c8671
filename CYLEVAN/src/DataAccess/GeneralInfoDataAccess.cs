using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	/// <summary>
	/// Loads every GeneralInfo row once, at construction, into an in-memory collection sorted by
	/// title.
	/// </summary>
	public class GeneralInfoDataAccess
	{

		SQLiteConnection database;

		public GeneralInfoDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				// Later saves and inserts write only to the database, so this collection does not
				// reflect them until a new instance is made.
				GeneralInfos = new ObservableCollection<GeneralInfo>(database.Table<GeneralInfo>().OrderBy(generalInfo => generalInfo.Title));
			}
		}

		public ObservableCollection<GeneralInfo> GeneralInfos { get; set; }


		public GeneralInfo Get(int id)
		{
			// Looks only in the collection loaded at construction and returns null when the id is
			// not there.
			return GeneralInfos.FirstOrDefault(generalInfo => generalInfo.Id == id);
		}



		// Saving from local to form, replaces if present
		public int Save(GeneralInfo generalInfoInstance)
		{
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				database.InsertOrReplace(generalInfoInstance);
				// With AutoIncrement, a new row's id is the one written back onto the instance by
				// the insert.
				return generalInfoInstance.Id;
			}
		}


		// Save multiple from collection, replaces if present
		public void SaveMultiple(ObservableCollection <GeneralInfo> generalInfoInstances)
		{
			lock (App.masterCollisionLock)
			{
				foreach (GeneralInfo g in generalInfoInstances)
				{
					database.InsertOrReplace(g);
				}
			}
		}


		// Insert multiple from a collection
		public void InsertMultiple(ObservableCollection<GeneralInfo> generalInfoInstances)
		{
			lock (App.masterCollisionLock)
			{
				// InsertAll adds rows without replacing, so an id that already exists makes the
				// insert fail.
				database.InsertAll(generalInfoInstances);
			}
		}


		public int Delete(GeneralInfo generalInfoInstance)
		{
			// 0 is reserved for new
			int id = generalInfoInstance.Id;
			// An id of 0 marks an unsaved instance, so nothing is deleted and 0 is returned.
			if (id != 0)
			{
				lock (App.masterCollisionLock)
				{
					database.Delete<GeneralInfo>(id);
					// Removal from the collection matches by reference, so a different object with
					// the same id stays listed.
					GeneralInfos.Remove(generalInfoInstance);
				}
			}
			return id;
		}


		public void DeleteAll()
		{
			lock (App.masterCollisionLock)
			{
				// Dropping and recreating the table empties it and also restarts the
				// auto-increment ids.
				database.DropTable<GeneralInfo>();
				database.CreateTable<GeneralInfo>();
				GeneralInfos = null;
				// The new collection is built from the just-emptied table, so it is always empty.
				GeneralInfos = new ObservableCollection<GeneralInfo>(database.Table<GeneralInfo>());
			}
		}

	}
}
