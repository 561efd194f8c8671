/*
 * A SQLite table row for a general-information entry that raises PropertyChanged each time any of
 * its four properties is set, so bound views update. Id is an auto-incremented primary key, and
 * Title and Body are required columns.
 */
using System.ComponentModel;
using SQLite;

using CYLEVAN.Models;
using CYLEVAN.DataAccess;

namespace CYLEVAN.Models
{
	[Table ("GeneralInfo")]
	public class GeneralInfo : INotifyPropertyChanged
	{
		private int					_id;
		private string              _Title;
		private string				_Body;
		private string				_Image;

		#region Properties with Change notification triggers

		/// <summary>
		/// With AutoIncrement, SQLite assigns the key on insert; the data access code treats Id 0
		/// as a record that has not been saved yet.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id {
			get { return _id; }
			set { _id = value; OnPropertyChanged("Id"); }
		}

		[NotNull]
		public string Title {
			get { return _Title; }
			set { _Title = value; OnPropertyChanged("Title"); }
		}

		[NotNull]
		public string Body
		{
			get { return _Body; }
			set { _Body = value; OnPropertyChanged("Body"); }
		}


		public string Image
		{
			get { return _Image; }
			// Null and empty input are both stored as string.Empty, so Image is never null once it
			// has been set.
			set {_Image = string.IsNullOrEmpty(value) ? string.Empty : value; OnPropertyChanged("Image");}
		}

		#endregion // Properties with Change notification triggers
		#region INotifyPropertyChange member and Triggers

		// Event for other classes to subscribe to
		public event PropertyChangedEventHandler PropertyChanged;

		// Create the OnPropertyChanged method to raise the event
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
