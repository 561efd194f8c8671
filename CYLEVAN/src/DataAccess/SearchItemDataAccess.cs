using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	/// <summary>
	/// Holds all search entries in memory; searching is done over this collection rather than by
	/// querying the database.
	/// </summary>
	public class SearchItemDataAccess
	{

		SQLiteConnection database;

		public SearchItemDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				// Loaded once at construction, sorted by title; saves and inserts made later do
				// not update it.
				SearchItems = new ObservableCollection<SearchItem>(database.Table<SearchItem>().OrderBy(searchItem => searchItem.Title));
			}
		}

		public ObservableCollection<SearchItem> SearchItems { get; set; }


		public SearchItem Get(int id)
		{
			// Returns null when the id is not in the loaded collection.
			return SearchItems.FirstOrDefault(searchItem => searchItem.Id == id);
		}

		public ObservableCollection<SearchItem> GetFilteredSearch(string terms)
		{
			// Case-insensitive substring match on Terms, as SecondaryNav filters.
			return new ObservableCollection<SearchItem>(SearchItems.Where(searchItem => searchItem.Terms.ToLower().Contains(terms.ToLower())));
		}

		// Saving from local to form, replaces if present
		public int Save(SearchItem searchItem)
		{
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				database.InsertOrReplace(searchItem);
				// This Id has no auto-increment, so the id returned is the one the caller set.
				return searchItem.Id;
			}
		}


		// Save multiple from collection, replaces if present
		public void SaveMultiple(ObservableCollection<SearchItem> searchItems)
		{
			lock (App.masterCollisionLock)
			{
				foreach (SearchItem g in searchItems)
				{
					database.InsertOrReplace(g);
				}
			}
		}


		// Insert multiple from a collection
		public void InsertMultiple(ObservableCollection<SearchItem> searchItems)
		{
			lock (App.masterCollisionLock)
			{
				// InsertAll does not replace, so an existing id makes the insert fail.
				database.InsertAll(searchItems);
			}
		}


		public int Delete(SearchItem searchItem)
		{
			// 0 is reserved for new
			int id = searchItem.Id;
			// An id of 0 is treated as unsaved, so nothing is deleted and 0 is returned.
			if (id != 0)
			{
				lock (App.masterCollisionLock)
				{
					database.Delete<SearchItem>(id);
					// Removal matches by reference, so only the same object leaves the collection.
					SearchItems.Remove(searchItem);
				}
			}
			return id;
		}


		public void DeleteAll()
		{
			lock (App.masterCollisionLock)
			{
				database.DropTable<SearchItem>();
				database.CreateTable<SearchItem>();
				SearchItems = null;
				// Built from the just-emptied table, so the collection is always empty here.
				SearchItems = new ObservableCollection<SearchItem>(database.Table<SearchItem>());
			}
		}

	}
}
