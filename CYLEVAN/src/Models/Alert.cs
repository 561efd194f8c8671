/*
 * Maps an alert row in SQLite and raises a change notification whenever its id, title, body or
 * date is set, so that bound views refresh.
 */
using System.ComponentModel;
using Xamarin.Forms;
using SQLite;

namespace CYLEVAN.Models
{
	[Table("Alert")]
	public class Alert : INotifyPropertyChanged
	{
		private int _id;
		private string _Title;
		private string _Body;
		private int _Date;

		public Alert ()
		{
		}

		#region Additional Properties

		/// <summary>
		/// FormattedDate raises no notification of its own; only the Date setter updates it, just
		/// before it raises the Date notification.
		/// </summary>
		public string FormattedDate { get; set; }

		#endregion

		/// <summary>
		/// With AutoIncrement, sqlite-net assigns the key on insert; AlertDataAccess.Delete treats
		/// an Id of 0 as not stored and skips it.
		/// </summary>
		[AutoIncrement, PrimaryKey]
		public int Id {
			get { return _id; }
			set {
				this._id = value;
				OnPropertyChanged ("Id");
			}
		}

		[NotNull]
		public string Title {
			get { return _Title; }
			set {
				this._Title = value;
				OnPropertyChanged ("Title");
			}
		}

		[NotNull]
		public string Body {
			get { return _Body; }
			set {
				this._Body = value;
				OnPropertyChanged ("Body");
			}
		}

		[NotNull]
		public int Date {
			get { return _Date; }
			set {
				this._Date = value;
				this.FormattedDate = Utilities.TimestampToDate (value);
				OnPropertyChanged ("Date");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#region Methods

		private void OnPropertyChanged (string propertyName)
		{
			if (PropertyChanged == null)
				return;

			PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
		}
		#endregion
	}
}
