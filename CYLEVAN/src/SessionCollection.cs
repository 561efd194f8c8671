/*
 * Holds the session entries of one group and keeps each entry's selected flag and add icon in line
 * with the user's stored session choices. Each collection creates its own
 * SelectedSessionDataAccess as the source of those choices, and reloading rereads them unless the
 * app is updating. Toggling a session saves or deletes a choice, allows one choice per timeslot
 * after a confirm dialog, and then refreshes every entry's icon.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using CYLEVAN.BindObjects;
using CYLEVAN.DataAccess;
using CYLEVAN.Models;

using Acr.UserDialogs;

namespace CYLEVAN
{
	public class SessionCollection : ObservableCollection<SessionDisplay>
	{
		// Track user selected sessions
		private SelectedSessionDataAccess mySessions;

		public SessionCollection (string _collectionTitle = "")
		{
			collectionTitle = _collectionTitle;
			mySessions = new SelectedSessionDataAccess ();
		}

		public string collectionTitle { get; set; }

		public void reloadMySessions ()
		{
			// While App.isUpdating is set, the old instance is kept, so icons follow the choices
			// that were loaded earlier.
			if (!App.isUpdating) {
				mySessions = new SelectedSessionDataAccess ();
			}
		}

		public void updateSessionActions (bool resetMySessions = false)
		{
			if (resetMySessions) {
				reloadMySessions ();
			}
			foreach (var sessionDisplay in this) {
				updateSessionAction (sessionDisplay);
			}
		}

		protected void updateSessionAction (SessionDisplay sessionDisplay)
		{
			// An entry counts as selected when any stored choice has its session id; two choices
			// with id 7 still only mark it selected.
			var selectedSessions = new ObservableCollection<SelectedSession> (
				                mySessions.SelectedSessions.Where (
					                sess => sess.SessionId == sessionDisplay.session.Id
				                )
			                );

			if (selectedSessions.Count () > 0) {
				sessionDisplay.selected = true;
				sessionDisplay.addIcon = "icon__added.png";
			} else {
				sessionDisplay.selected = false;
				sessionDisplay.addIcon = "icon__add.png";
			}
		}

		/// <summary>
		/// Because this is async void, callers cannot await it, so the work after the dialog answer
		/// runs after the call has returned.
		/// </summary>
		async public void toggleMySession (SessionDisplay sessionDisplay, bool resetMySessions = false)
		{
			// Make sure we got the proper session
			if (!this.Contains (sessionDisplay)) {
				return;
			}

			if (resetMySessions) {
				this.reloadMySessions ();
			}

			// We need to make sure we don't add two sessions for the same timeslot
			if (!sessionDisplay.selected) {
				// Looks for any stored choice in the same timeslot. If there is none, the session
				// is saved at once; otherwise the user is asked whether to replace it.
				var sessionAlreadySelected = new ObservableCollection<SelectedSession> (
					                             mySessions.SelectedSessions.Where (
						                             sess => sess.TimeslotId == sessionDisplay.session.TimeslotId
					                             )
				                             );

				if (sessionAlreadySelected.Count () == 0) {
					this.saveMySession (sessionDisplay);
					this.updateSessionActions (true);
				} else {
					bool answer = await UserDialogs.Instance.ConfirmAsync ("You have already selected a session for this timeslot. Would you like to replace it with this one?", "Replace session?", "Yes", "No");
					// A No answer leaves both storage and icons untouched.
					if (answer == true) {
						// Delete all sessions for this timeslot
						mySessions.ClearTimeslot (sessionDisplay.timeslot.Id);

						// Save the new session
						this.saveMySession (sessionDisplay);

						// Update session collection UI
						this.updateSessionActions (true);
					}
				}
			} else {
				this.removeMySession (sessionDisplay);

				// Update the global session collection UI.
				this.updateSessionActions (true);
			}
		}

		public void saveMySession (SessionDisplay sessionDisplay)
		{
			// Save this session
			var mySession = new SelectedSession ();
			mySession.SessionId = sessionDisplay.session.Id;
			mySession.TimeslotId = sessionDisplay.timeslot.Id;
			mySession.StartTimestamp = sessionDisplay.timeslot.StartTimestamp; // used to fetch selected sessions per timeslot
			this.mySessions.SaveSelectedSession (mySession);
		}

		public void removeMySession (SessionDisplay sessionDisplay)
		{
			// Get the selected session by filtering by session ID
			var selectedSessions = new ObservableCollection<SelectedSession> (
				                mySessions.SelectedSessions.Where (
					                sess => sess.SessionId == sessionDisplay.session.Id
				                )
			                );

			// Only the first matching choice is deleted; any further choices with the same session
			// id stay stored.
			if (selectedSessions.Count () > 0) {
				// Get the filtered object
				SelectedSession selectedSession = selectedSessions.ElementAt (0);

				// Delete
				mySessions.DeleteSelectedSession (selectedSession);
			}
		}
	}
}
