/*
 * A conference session in the Session table that points at its timeslot and room by id and carries
 * an HTML body.
 */
using System.ComponentModel;
using SQLite;

namespace CYLEVAN.Models
{
	[Table ("Session")]
	public class Session : INotifyPropertyChanged
	{
		private int	_id;
		private string	_Title;
		private string	_Body;
		private int	_TimeslotId;
		private int	_RoomId;
		private string	_SlidoPoll;
		private string	_SlidoQnA;

		#region Properties with Change notification triggers

		/// <summary>
		/// A plain primary key, so ids from the JSON are kept as given.
		/// </summary>
		[PrimaryKey]
		public int Id {
			get { return _id; }
			set { _id = value; OnPropertyChanged("Id"); }
		}

		public string Title {
			get { return _Title; }
			set { _Title = value; OnPropertyChanged("Title"); }
		}

		/// <summary>
		/// An HTML fragment that SessionPage pastes inside a body element, so its markup renders as
		/// HTML.
		/// </summary>
		public string Body {
			get { return _Body; }
			set { _Body = value; OnPropertyChanged("Body"); }
		}

		/// <summary>
		/// SessionDisplay looks this up with TimeslotDataAccess.Get; if no timeslot matches,
		/// SessionDisplay.timeslot stays null.
		/// </summary>
		public int TimeslotId {
			get { return _TimeslotId; }
			set { _TimeslotId = value; OnPropertyChanged("TimeslotId"); }
		}

		/// <summary>
		/// GetRoomSessions selects sessions by this value.
		/// </summary>
		public int RoomId {
			get { return _RoomId; }
			set { _RoomId = value; OnPropertyChanged("RoomId"); }
		}

		public string SlidoPoll {
			get { return _SlidoPoll; }
			set { _SlidoPoll = value; OnPropertyChanged("SlidoPoll"); }
		}

		public string SlidoQnA {
			get { return _SlidoQnA; }
			set { _SlidoQnA = value; OnPropertyChanged("SlidoQnA"); }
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
