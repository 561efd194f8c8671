using System.Collections.ObjectModel;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CYLEVAN.Models;

namespace CYLEVAN.DataAccess
{
	public class TimeslotDataAccess
	{

		SQLiteConnection database;

		public TimeslotDataAccess ()
		{
			database = DependencyService.Get<IDatabaseConnection>().DbConnection();
			// create a lock around Database Connection for the application  or you get errors
			lock (App.masterCollisionLock)
			{
				Timeslots = new ObservableCollection<Timeslot>(database.Table<Timeslot>().OrderBy(timeslot => timeslot.StartTimestamp));
			}
		}

		public ObservableCollection<Timeslot> Timeslots { get; set; }

		public Timeslot Get(int id)
		{
			lock (App.masterCollisionLock)
			{
				return database.Find<Timeslot>(id);
			}
		}

		// The timeslot running at this moment: start inclusive, end exclusive; else null.
		public Timeslot GetCurrentTimeslot(int timestamp)
		{
			return Timeslots.FirstOrDefault(timeslot => timeslot.StartTimestamp <= timestamp && timeslot.EndTimestamp > timestamp);
		}

		// The nearest timeslot starting after this start on the same day; else null.
		public Timeslot GetNextTimeslot(int timestamp)
		{
			return Timeslots.Where(timeslot => timeslot.Day == DayOf(timestamp) && timeslot.StartTimestamp > timestamp).FirstOrDefault();
		}

		// The nearest timeslot starting before this start on the same day; else null.
		public Timeslot GetPrevTimeslot(int timestamp)
		{
			return Timeslots.Where(timeslot => timeslot.Day == DayOf(timestamp) && timeslot.StartTimestamp < timestamp).LastOrDefault();
		}

		int DayOf(int startTimestamp)
		{
			var timeslot = Timeslots.FirstOrDefault(t => t.StartTimestamp == startTimestamp);
			return timeslot == null ? 0 : timeslot.Day;
		}

		// Insert multiple from a collection
		public void InsertMultiple(ObservableCollection<Timeslot> instances)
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
				database.DeleteAll<Timeslot>();
				Timeslots.Clear();
			}
		}

	}
}
