using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	/// <summary>
	/// Loads every stored alert once, newest first; later reads come from this in-memory list.
	/// </summary>
	public class AlertDataAccess
	{
		public ObservableCollection<Alert> Alerts { get; set; }

		private SQLite.SQLiteConnection database;

		public AlertDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection> ().DbConnection ();

			// Every use of the shared connection here takes App.masterCollisionLock so access from
			// different threads does not interleave.
			lock (App.masterCollisionLock) {
				Alerts = new ObservableCollection<Alert> (
					this.database.Table<Alert> ().OrderByDescending (a => a.Date)
				);
			}
		}

		/// <summary>
		/// Get an Alert by ID.
		/// </summary>
		/// <param name="id">The Alert ID.</param>
		public Alert Get (int id)
		{
			// Searches the loaded list, not the table; returns null when no alert has this Id.
			return Alerts.FirstOrDefault (
				alert => alert.Id == id
			);
		}

		public List<string> GetAlertIdStrings ()
		{
			List<string> idStrings = new List<string> ();

			foreach (Alert item in Alerts) {
				idStrings.Add (item.Id.ToString ());
			}

			return idStrings;
		}

		/// <summary>
		/// Persist an Alert locally.
		/// </summary>
		/// <param name="alertInstance">Alert object.</param>
		/// <returns>Alert ID.</returns>
		public int Save (Alert alertInstance)
		{
			lock (App.masterCollisionLock) {
				database.InsertOrReplace (alertInstance);
				return alertInstance.Id;
			}
		}

		/// <summary>
		/// Persist a collection of Alerts into the database.
		/// </summary>
		/// <param name="alertInstances">An observable collection of Alert object.</param>
		public void SaveMultiple (ObservableCollection<Alert> alertInstances)
		{
			lock (App.masterCollisionLock) {
				foreach (Alert alert in alertInstances) {
					this.database.InsertOrReplace (alert);
				}
			}
		}

		/// <summary>
		/// Insert all items into the database.
		/// </summary>
		/// <param name="alertInstances">Alert objects.</param>
		public void InsertMultiple (ObservableCollection<Alert> alertInstances)
		{
			lock (App.masterCollisionLock) {
				this.database.InsertAll (alertInstances);
			}
		}

		public int Delete (Alert alertInstance)
		{
			int id = alertInstance.Id;

			// An Id of 0 is skipped: nothing is deleted and 0 is returned.
			if (id != 0) {
				lock (App.masterCollisionLock) {
					this.database.Delete<Alert> (id);
					Alerts.Remove (alertInstance);
				}
			}

			return id;
		}

		public void DeleteAll ()
		{
			lock (App.masterCollisionLock) {
				// Dropping and recreating empties the table; Alerts is then rebuilt from it and
				// comes back empty.
				this.database.DropTable<Alert> ();
				this.database.CreateTable<Alert> ();
				this.Alerts = null;
				this.Alerts = new ObservableCollection<Alert> (
					this.database.Table<Alert> ()
				);
			}
		}
	}
}
