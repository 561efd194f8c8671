/*
 * One session the user picked, stored in the SelectedSession table with its timeslot and start
 * time next to the session id.
 */
using System.ComponentModel;
using SQLite;

namespace CYLEVAN.Models
{
	[Table ("SelectedSession")]
	public class SelectedSession : INotifyPropertyChanged
	{
		private int	_id;
		private int	_SessionId;
		private int	_TimeslotId;
		private int	_StartTimestamp;

		#region Properties with Change notification triggers

		/// <summary>
		/// AutoIncrement lets SQLite assign the id on insert; a new object's id is 0 until then.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id {
			get { return _id; }
			set { _id = value; OnPropertyChanged("Id"); }
		}

		public int SessionId {
			get { return _SessionId; }
			set { _SessionId = value; OnPropertyChanged("SessionId"); }
		}

		/// <summary>
		/// ClearTimeslot deletes picks by matching this value.
		/// </summary>
		public int TimeslotId {
			get { return _TimeslotId; }
			set { _TimeslotId = value; OnPropertyChanged("TimeslotId"); }
		}

		/// <summary>
		/// SelectedSessionDataAccess sorts picks by this copy without reading the timeslot.
		/// </summary>
		public int StartTimestamp {
			get { return _StartTimestamp; }
			set { _StartTimestamp = value; OnPropertyChanged("StartTimestamp"); }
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
