/*
 * A partner row stored in the Partner table; every setter raises PropertyChanged with its property
 * name so that bound views refresh.
 */
using System.ComponentModel;
using SQLite;

namespace CYLEVAN.Models
{
	[Table ("Partner")]
	public class Partner : INotifyPropertyChanged
	{
		private int	_id;
		private string	_Title;
		private string	_Type;
		private string	_SponsorLevel;
		private string	_StallNumber;
		private string	_Url;
		private string	_Body;

		#region Properties with Change notification triggers

		/// <summary>
		/// Not auto-increment: the id from the JSON is stored as given and is what
		/// PartnerDataAccess.Get matches.
		/// </summary>
		[PrimaryKey]
		public int Id {
			get { return _id; }
			// Raises the event even when the new value equals the old one.
			set { _id = value; OnPropertyChanged("Id"); }
		}

		public string Title {
			get { return _Title; }
			set { _Title = value; OnPropertyChanged("Title"); }
		}

		public string Type {
			get { return _Type; }
			set { _Type = value; OnPropertyChanged("Type"); }
		}

		public string SponsorLevel {
			get { return _SponsorLevel; }
			set { _SponsorLevel = value; OnPropertyChanged("SponsorLevel"); }
		}

		public string StallNumber {
			get { return _StallNumber; }
			set { _StallNumber = value; OnPropertyChanged("StallNumber"); }
		}

		public string Url {
			get { return _Url; }
			set { _Url = value; OnPropertyChanged("Url"); }
		}

		public string Body {
			get { return _Body; }
			set { _Body = value; OnPropertyChanged("Body"); }
		}

		#endregion // Properties with Change notification triggers
		#region INotifyPropertyChange member and Triggers

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// With no handler attached there is nothing bound, so the event is skipped.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion // INotifyPropertyChange member and Triggers
	}
}
