/*
 * A speaker in the Speaker table with a name and an HTML body, raising PropertyChanged from every
 * setter.
 */
using System.ComponentModel;
using SQLite;

namespace CYLEVAN.Models
{
	[Table ("Speaker")]
	public class Speaker : INotifyPropertyChanged
	{
		private int	_id;
		private string	_Name;
		private string	_Body;

		#region Properties with Change notification triggers

		/// <summary>
		/// A plain primary key; ids come from the data source.
		/// </summary>
		[PrimaryKey]
		public int Id {
			get { return _id; }
			set { _id = value; OnPropertyChanged("Id"); }
		}

		/// <summary>
		/// SpeakerDataAccess orders its list by this value.
		/// </summary>
		public string Name {
			get { return _Name; }
			set { _Name = value; OnPropertyChanged("Name"); }
		}

		/// <summary>
		/// SpeakerPage inserts this fragment unchanged into its web view page.
		/// </summary>
		public string Body {
			get { return _Body; }
			set { _Body = value; OnPropertyChanged("Body"); }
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
