/*
 * A SQLite row for one search index entry: Title is for display, Type names which kind of record
 * it points to, and Terms holds the text that searches match against. Each setter raises
 * PropertyChanged so bound lists refresh.
 */
using System;
using System.ComponentModel;
using SQLite;

using CYLEVAN.Models;
using CYLEVAN.DataAccess;

namespace CYLEVAN.Models
{
	[Table ("SearchItem")]
	public class SearchItem : INotifyPropertyChanged
	{
		private int					_id;
		private string              _Title;
		private string              _Type;
		private string              _Terms;

		#region Properties with Change notification triggers

		/// <summary>
		/// There is no AutoIncrement here, so the caller supplies Id. Factory.GetPage passes it to
		/// the data access for Type, so it has to equal the target record's own Id.
		/// </summary>
		[PrimaryKey]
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
		public string Type {
			get { return _Type; }
			set { _Type = value; OnPropertyChanged("Type"); }
		}


		[NotNull]
		public string Terms {
			get { return _Terms; }
			set { _Terms = value; OnPropertyChanged("Terms"); }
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
