/*
 * Wraps a session for list binding, together with its timeslot and two bindable values that raise
 * PropertyChanged when set.
 */
using System.ComponentModel;
using CYLEVAN.DataAccess;
using CYLEVAN.Models;

namespace CYLEVAN.BindObjects
{
	/// <summary>
	/// A session row: the session, its timeslot, and whether it is in My list.
	/// </summary>
	public class SessionDisplay : INotifyPropertyChanged
	{
		private bool _selected;
		private string _addIcon = "icon__add.png";

		public SessionDisplay (Session _session)
		{
			session = _session;
			// Builds a TimeslotDataAccess, which loads all timeslots, then finds this one by
			// primary key; timeslot is null when no row has that id.
			timeslot = new TimeslotDataAccess ().Get (session.TimeslotId);
		}

		public Session session { get; set; }
		public Timeslot timeslot { get; set; }

		public bool selected {
			get { return _selected; }
			set { _selected = value; OnPropertyChanged ("selected"); }
		}

		/// <summary>
		/// Starts as icon__add.png; the setter notifies bindings even when the value is unchanged.
		/// </summary>
		public string addIcon {
			get { return _addIcon; }
			set { _addIcon = value; OnPropertyChanged ("addIcon"); }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged (string propertyName)
		{
			if (PropertyChanged != null) {
				PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
			}
		}
	}
}
