/*
 * A room in the Room table, keyed by the id from the data source, with a name, a topic and a level
 * given both as text and as a number.
 */
using System.ComponentModel;
using SQLite;

namespace CYLEVAN.Models
{
	[Table ("Room")]
	public class Room : INotifyPropertyChanged
	{
		private int	_id;
		private string	_Name;
		private string	_Topic;
		private string	_LevelName;
		private int	_Level;

		#region Properties with Change notification triggers

		/// <summary>
		/// This Id is what Session.RoomId refers to and what SessionDataAccess.GetRoomSessions
		/// filters by.
		/// </summary>
		[PrimaryKey]
		public int Id {
			get { return _id; }
			set { _id = value; OnPropertyChanged("Id"); }
		}

		/// <summary>
		/// RoomDataAccess sorts its list by this name.
		/// </summary>
		public string Name {
			get { return _Name; }
			set { _Name = value; OnPropertyChanged("Name"); }
		}

		public string Topic {
			get { return _Topic; }
			// Null is stored as an empty string, so Topic never reads back as null.
			set { _Topic = string.IsNullOrEmpty(value) ? string.Empty : value; OnPropertyChanged("Topic"); }
		}

		public string LevelName {
			get { return _LevelName; }
			set { _LevelName = value; OnPropertyChanged("LevelName"); }
		}

		public int Level {
			get { return _Level; }
			set { _Level = value; OnPropertyChanged("Level"); }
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
