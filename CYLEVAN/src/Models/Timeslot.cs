/*
 * A block of the programme in the Timeslot table: a day number, start and end as integer
 * timestamps, and display times as text.
 */
using System.ComponentModel;
using SQLite;

namespace CYLEVAN.Models
{
	[Table ("Timeslot")]
	public class Timeslot : INotifyPropertyChanged
	{
		private int	_id;
		private int	_Day;
		private int	_StartTimestamp;
		private int	_EndTimestamp;
		private string	_StartTime;
		private string	_EndTime;
		private string	_Type;
		private string	_Description;

		#region Properties with Change notification triggers

		[PrimaryKey]
		public int Id {
			get { return _id; }
			set { _id = value; OnPropertyChanged("Id"); }
		}

		/// <summary>
		/// GetNextTimeslot and GetPrevTimeslot step only between slots with the same Day.
		/// </summary>
		public int Day {
			get { return _Day; }
			set { _Day = value; OnPropertyChanged("Day"); }
		}

		/// <summary>
		/// GetCurrentTimeslot counts a slot as running from its start, inclusive, to its end,
		/// exclusive: a slot from 100 to 200 is current at 100 and at 199 but not at 200.
		/// </summary>
		public int StartTimestamp {
			get { return _StartTimestamp; }
			set { _StartTimestamp = value; OnPropertyChanged("StartTimestamp"); }
		}

		public int EndTimestamp {
			get { return _EndTimestamp; }
			set { _EndTimestamp = value; OnPropertyChanged("EndTimestamp"); }
		}

		/// <summary>
		/// SessionPage shows StartTime, a dash, then EndTime; this text is not derived from the
		/// timestamps.
		/// </summary>
		public string StartTime {
			get { return _StartTime; }
			set { _StartTime = value; OnPropertyChanged("StartTime"); }
		}

		public string EndTime {
			get { return _EndTime; }
			set { _EndTime = value; OnPropertyChanged("EndTime"); }
		}

		public string Type {
			get { return _Type; }
			set { _Type = value; OnPropertyChanged("Type"); }
		}

		public string Description {
			get { return _Description; }
			set { _Description = value; OnPropertyChanged("Description"); }
		}

		#endregion // Properties with Change notification triggers
		#region INotifyPropertyChange member and Triggers

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion // INotifyPropertyChange member and Triggers
	}
}
