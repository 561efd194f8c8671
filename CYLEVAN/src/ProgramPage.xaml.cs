/*
 * Shows a conference programme page with three lists: sessions running now, the programme browsed
 * by day and timeslot, and the user's own selected sessions. The activeList string records which
 * list is showing, OnAppearing reopens that list, and the button handlers switch between them.
 * Each display method rebinds BindingContext, toggles which views are visible, calls
 * setTimeslotButtonVisibility and recolours the three tab buttons. activeTimeslotId and
 * activeDayNo persist across switches, so going back to the programme reopens the last timeslot.
 * Sessions are loaded once in the constructor into sessionDisplays, which the now and programme
 * lists filter by timeslot id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using CYLEVAN.BindObjects;
using CYLEVAN.Models;
using CYLEVAN.DataAccess;
namespace CYLEVAN
{
	public partial class ProgramPage : ContentPage
	{
		TimeslotDataAccess timeslots;
		SessionDataAccess sessions;
		/// <summary>
		/// Holds one SessionDisplay per loaded session, built once in the constructor and never
		/// rebuilt here.
		/// </summary>
		ObservableCollection<SessionDisplay> sessionDisplays;

		SelectedSessionDataAccess mySessions;
		/// <summary>
		/// Rebuilt by setMySessionDisplays and holds only the selected sessions of a single day.
		/// </summary>
		MySessionCollection mySessionDisplays;

		Timeslot currentTimeslot;
		Timeslot activeTimeslot;
		/// <summary>
		/// The programme list reuses this one bound collection and refills it on each
		/// setActiveTimeslot.
		/// </summary>
		SessionCollection timeslotSessions;

		int currentTimestamp;
		ObservableCollection<Timeslot> currentTimeslots;
		ObservableCollection<Timeslot> activeDayTimeslots;

		/// <summary>
		/// Zero means no timeslot or day has been shown yet, and setActiveTimeslot then falls back
		/// to the current time.
		/// </summary>
		int activeTimeslotId;
		int activeDayNo;
		/// <summary>
		/// Takes the values "now", "program" or "myprogram"; OnAppearing treats any other value as
		/// "program".
		/// </summary>
		string activeList;

		public ProgramPage(bool dashboard)
		{
			InitializeComponent();

			// With dashboard true, the first appearance opens the on-now list instead of the
			// programme.
			if (dashboard) {
				activeList = "now";
			} else {
				activeList = "program";
			}

			timeslotSessions = new SessionCollection(string.Empty);
			timeslots = new TimeslotDataAccess();
			sessions = new SessionDataAccess();

			sessionDisplays = new ObservableCollection<SessionDisplay>();
			foreach (var session in sessions.Sessions) {
				SessionDisplay sessionDisplay = new SessionDisplay(session);
				sessionDisplays.Add(sessionDisplay);
			}

			// activeDayNo is still 0 at this point, so the selected sessions are filtered to
			// today's day number.
			setMySessionDisplays();
		}

		protected override void OnAppearing ()
		{
			if(Device.OS == TargetPlatform.iOS)
				this.BackgroundImage = "bg__body.png";
			
			base.OnAppearing ();

			// While App.isUpdating is set, the page keeps whatever it last showed.
			if (!App.isUpdating) {
				// The display methods called below show this view again only for the "myprogram"
				// list.
				mySessionsView.IsVisible = false;

				switch (activeList) {
				case "now":
					displayNowSessionsList ();
					break;

				case "myprogram":
					displayMySessionsList ();
					break;

				default:
					setActiveTimeslot ();
					break;
				}
			}
		}

		public void ViewDashboard()
		{
			displayNowSessionsList ();
		}

		async void OnSelectedItem(object sender, SelectedItemChangedEventArgs e) {
			// Clearing the selection after navigation raises this event again with a null item,
			// and this check ends that second call.
			if (((ListView)sender).SelectedItem == null) {
				return;
			}

			await Navigation.PushAsync(new SessionPage((SessionDisplay)e.SelectedItem));
			((ListView)sender).SelectedItem = null;
		}

		private void setCurrentTimeslot() {
			int now = Utilities.GetCurrentUnixTime ();
			currentTimeslot = timeslots.GetCurrentTimeslot (now);
		}

		/// <summary>
		/// Picks the timeslot in this order: an explicit id, then the first timeslot of a given
		/// day, then a timeslot running now, then the first timeslot of today. With no arguments
		/// after timeslot 12 on day 2 was shown, timeslotId becomes 12 and dayNo becomes 2, and the
		/// id branch wins, so timeslot 12 reopens.
		/// </summary>
		private void setActiveTimeslot(int dayNo = 0, int timeslotId = 0) {
			if (dayNo == 0 && timeslotId == 0 && activeTimeslotId > 0) {
				timeslotId = activeTimeslotId;
			}

			if (dayNo == 0 && activeDayNo > 0) {
				dayNo = activeDayNo;
			}

			nowSessionsView.IsVisible = false;
			nowSessionsNone.IsVisible = false;
			mySessionsView.IsVisible = false;

			activeList = "program";

			if (timeslotId > 0) {
				activeTimeslot = timeslots.Get(timeslotId);

				// Falls back to searching the loaded list when the store lookup returns null.
				if (activeTimeslot == null) {
					activeTimeslot = timeslots.Timeslots.FirstOrDefault (timeslot => timeslot.Id == timeslotId);
				}
			} else if (dayNo > 0) {
				activeDayTimeslots = new ObservableCollection<Timeslot>(timeslots.Timeslots.Where(timeslot => timeslot.Day == dayNo));
				// Takes the first timeslot in stored order, not the earliest by time, so the day
				// must have at least one timeslot.
				activeTimeslot = activeDayTimeslots.ElementAt(0);
			} else {
				currentTimestamp = Utilities.GetCurrentUnixTime ();
				// A slot counts as running when start <= now < end, so a 10:00–11:00 slot matches
				// at 10:00 but not at 11:00.
				currentTimeslots = new ObservableCollection<Timeslot> (timeslots.Timeslots.Where (timeslot => timeslot.StartTimestamp <= currentTimestamp).Where (timeslot => timeslot.EndTimestamp > currentTimestamp));

				// When nothing is running, the first timeslot of today is used instead, so today
				// must have timeslots.
				if (currentTimeslots.Count () == 0) {
					dayNo = Utilities.GetCurrentDay ();
					currentTimeslots = new ObservableCollection<Timeslot> (timeslots.Timeslots.Where (timeslot => timeslot.Day == dayNo));
				}

				activeTimeslot = currentTimeslots.ElementAt(0);
			}

			// Cleared in place rather than replaced, so the collection that is already bound sees
			// the new rows.
			timeslotSessions.Clear ();

			// Only timeslots of type "session" own sessions; any other type shows its description
			// text.
			if (activeTimeslot.Type == "session") {
				var activeSessions = from sessionDisplay in sessionDisplays where sessionDisplay.timeslot.Id == activeTimeslot.Id select sessionDisplay;

				foreach (var sessionDisplay in activeSessions) {
					timeslotSessions.Add (sessionDisplay);
				}

				timeslotSessions.updateSessionActions (true);
				activeSessionsView.IsVisible = true;
				timeslotDescriptionWrapper.IsVisible = false;
			} else {
				timeslotDescription.Text = activeTimeslot.Description;
				activeSessionsView.IsVisible = false;
				timeslotDescriptionWrapper.IsVisible = true;
			}

			labelTimeslot.Text = activeTimeslot.StartTime + " - " + activeTimeslot.EndTime;

			// Remembered so that a later call without arguments, such as the Program tab or
			// OnAppearing, reopens this timeslot.
			activeTimeslotId = activeTimeslot.Id;
			activeDayNo = activeTimeslot.Day;
			// Recomputed from the chosen timeslot, because the id branch never filled it and the
			// prev/next check below needs this day's slots.
			activeDayTimeslots = new ObservableCollection<Timeslot> (timeslots.Timeslots.Where (timeslot => timeslot.Day == activeDayNo));
			activeList = "program";

			setTimeslotButtonVisibility ();

			this.BindingContext = timeslotSessions;

			buttonOnNow.TextColor = Color.White;
			buttonProgram.TextColor = Color.FromHex ("#EEC22D");
			buttonMyList.TextColor = Color.White;
			buttonOnNowBottom.Color = Color.Transparent;
			buttonProgramBottom.Color = Color.FromHex ("#EEC22D");
			buttonMyListBottom.Color = Color.Transparent;

			buttonOnNowBottom.WidthRequest = buttonOnNow.Width;
			buttonProgramBottom.WidthRequest = buttonProgram.Width;
			buttonMyListBottom.WidthRequest = buttonMyList.Width;
		}

		private void setEmptyTimeslot() {
			timeslotSessions = new SessionCollection (string.Empty);
			labelTimeslot.Text = string.Empty;
			activeTimeslotId = 0;
		}

		/// <summary>
		/// Sizes and shows the day and timeslot switchers for the active list. The "now" list hides
		/// both switchers, and "myprogram" shows only the day switcher. In "program" the prev or
		/// next arrow is hidden at the earliest or latest start of the day. For example, with day
		/// slots at 9:00 (id 4), 10:00 (id 5) and 11:00 (id 6), active id 4 hides prev and shows
		/// next.
		/// </summary>
		private void setTimeslotButtonVisibility() {
			if (activeList == "now") {
				layoutDaySwitcher.HeightRequest = 0;
				buttonPrevTimeslot.Opacity = 0;
				buttonNextTimeslot.Opacity = 0;
				labelTimeslot.IsVisible = false;
				layoutTimeslotSwitcher.HeightRequest = 0;
			} else {
				if (activeList == "program") {
					// Requires activeDayTimeslots to be non-empty. Because the comparisons are
					// strict, the first of several timeslots with equal start times wins.
					var firstTimeslotId = activeDayTimeslots [0].Id;
					var lastTimeslotId = activeDayTimeslots [0].Id;
					var firstTimestamp = activeDayTimeslots [0].StartTimestamp;
					var lastTimestamp = activeDayTimeslots [0].StartTimestamp;

					foreach (Timeslot timeslot in activeDayTimeslots) {
						if (firstTimestamp > timeslot.StartTimestamp) {
							firstTimestamp = timeslot.StartTimestamp;
							firstTimeslotId = timeslot.Id;
						}

						if (lastTimestamp < timeslot.StartTimestamp) {
							lastTimestamp = timeslot.StartTimestamp;
							lastTimeslotId = timeslot.Id;
						}
					}

					labelTimeslot.IsVisible = true;
					layoutTimeslotSwitcher.HeightRequest = 34;

					if (activeTimeslotId == firstTimeslotId) {
						buttonPrevTimeslot.Opacity = 0;
					} else {
						buttonPrevTimeslot.Opacity = 1;
					}

					if (activeTimeslotId == lastTimeslotId) {
						buttonNextTimeslot.Opacity = 0;
					} else {
						buttonNextTimeslot.Opacity = 1;
					}
				} else {
					buttonPrevTimeslot.Opacity = 0;
					buttonNextTimeslot.Opacity = 0;
					labelTimeslot.IsVisible = false;
					layoutTimeslotSwitcher.HeightRequest = 0;
				}

				layoutDaySwitcher.HeightRequest = 34;

				buttonDay1.TextColor = Color.Black;
				buttonDay2.TextColor = Color.Black;
				buttonDay3.TextColor = Color.Black;

				// A day number outside 1 to 3 leaves all three day buttons black.
				switch (activeDayNo) {
				case 1:
					buttonDay1.TextColor = Color.FromHex ("#EEC22D");
					break;

				case 2:
					buttonDay2.TextColor = Color.FromHex ("#EEC22D");
					break;

				case 3:
					buttonDay3.TextColor = Color.FromHex ("#EEC22D");
					break;
				}
			}
		}

		// Show my sessions
		private void setMySessionDisplays(int dayNo = 0) {
			// While an update is running the previous SelectedSessionDataAccess is kept and not
			// re-created; the very first call creates it all the same.
			if (!App.isUpdating || mySessions == null) {
				mySessions = new SelectedSessionDataAccess ();
			}

			// Day 0 means the remembered active day, or today before any timeslot has been shown.
			if (dayNo == 0) {
				dayNo = activeDayNo > 0 ? activeDayNo : Utilities.GetCurrentDay ();
			}

			mySessionDisplays = new MySessionCollection ();

			// Keeps only the selections whose session's timeslot falls on dayNo.
			foreach (var mySession in mySessions.SelectedSessions) {
				Session session = sessions.Get (mySession.SessionId);
				if (session == null) {
					// The programme no longer holds this session.
					continue;
				}
				SessionDisplay sessionDisplay = new SessionDisplay (session);

				if (sessionDisplay.timeslot.Day == dayNo) {
					mySessionDisplays.AddSession (sessionDisplay);
				}
			}
		}

		private void displayNowSessionsList() {
			setCurrentTimeslot ();

			// No running timeslot shows the "none" view with no list bound.
			if (currentTimeslot == null) {
				nowSessionsView.IsVisible = false;
				nowSessionsNone.IsVisible = true;
				timeslotDescriptionWrapper.IsVisible = false;
			} else {
				if (currentTimeslot.Type == "session") {
					// A new collection is built and bound on each call, so it reflects the current
					// time only when this runs.
					var currentSessionView = new ObservableCollection<SessionDisplay>(sessionDisplays.Where(sessionDisplay => sessionDisplay.timeslot.Id == currentTimeslot.Id));

					this.BindingContext = currentSessionView;

					// A session timeslot with no sessions also shows the "none" view.
					if (currentSessionView.Count == 0) {
						nowSessionsView.IsVisible = false;
						nowSessionsNone.IsVisible = true;
					} else {
						nowSessionsView.IsVisible = true;
						nowSessionsNone.IsVisible = false;
					}

					timeslotDescriptionWrapper.IsVisible = false;
				} else {
					timeslotDescription.Text = currentTimeslot.Description;

					nowSessionsView.IsVisible = false;
					nowSessionsNone.IsVisible = false;
					timeslotDescriptionWrapper.IsVisible = true;
				}
			}

			mySessionsView.IsVisible = false;
			activeSessionsView.IsVisible = false;
			activeList = "now";

			setTimeslotButtonVisibility();

			buttonOnNow.TextColor = Color.FromHex("#EEC22D");
			buttonProgram.TextColor = Color.White;
			buttonMyList.TextColor = Color.White;
			buttonOnNowBottom.Color = Color.FromHex("#EEC22D");
			buttonProgramBottom.Color = Color.Transparent;
			buttonMyListBottom.Color = Color.Transparent;

			buttonOnNowBottom.WidthRequest = buttonOnNow.Width;
			buttonProgramBottom.WidthRequest = buttonProgram.Width;
			buttonMyListBottom.WidthRequest = buttonMyList.Width;
		}

		/// <summary>
		/// Shows mySessionDisplays as it stands; callers that need it rebuilt call
		/// setMySessionDisplays first.
		/// </summary>
		private void displayMySessionsList() {
			this.BindingContext = mySessionDisplays;

			nowSessionsView.IsVisible = false;
			nowSessionsNone.IsVisible = false;
			activeSessionsView.IsVisible = false;
			mySessionsView.IsVisible = true;
			timeslotDescriptionWrapper.IsVisible = false;
			activeList = "myprogram";

			setTimeslotButtonVisibility();

			buttonOnNow.TextColor = Color.White;
			buttonProgram.TextColor = Color.White;
			buttonMyList.TextColor = Color.FromHex("#EEC22D");
			buttonOnNowBottom.Color = Color.Transparent;
			buttonProgramBottom.Color = Color.Transparent;
			buttonMyListBottom.Color = Color.FromHex("#EEC22D");

			buttonOnNowBottom.WidthRequest = buttonOnNow.Width;
			buttonProgramBottom.WidthRequest = buttonProgram.Width;
			buttonMyListBottom.WidthRequest = buttonMyList.Width;
		}

		private void OnButtonClicked(object sender, EventArgs args) {
			var button = (Button)sender;

			// On the programme list, a day button jumps to that day's first timeslot. On any other
			// list it rebuilds the selected sessions for that day and shows the my-sessions list.
			if (button == buttonDay1 || button == buttonDay2 || button == buttonDay3) {
				int day;

				if (button == buttonDay1) {
					day = 1;
				} else if (button == buttonDay2) {
					day = 2;
				} else {
					day = 3;
				}

				activeDayNo = day;

				if (activeList == "program") {
					setActiveTimeslot(day);
				} else {
					setMySessionDisplays(day);
					displayMySessionsList();
				}
			}

			if (button == buttonPrevTimeslot || button == buttonNextTimeslot) {
				if (button == buttonPrevTimeslot) {
					// At the first or last timeslot, the lookups return the active timeslot, so
					// the id stays the same.
					activeTimeslotId = GetPrevTimeslotId ();
				}

				if (button == buttonNextTimeslot) {
					activeTimeslotId = GetNextTimeslotId ();
				}

				// dayNo 0 with a non-zero id makes setActiveTimeslot take its id branch.
				setActiveTimeslot(0, activeTimeslotId);
			}

			if (button == buttonOnNow) {
				displayNowSessionsList();
			}

			if (button == buttonProgram) {
				// Without arguments, this reopens the remembered timeslot, or the current one on
				// first use.
				setActiveTimeslot();
			}

			if (button == buttonMyList) {
				setMySessionDisplays();
				displayMySessionsList();
			}
		}

		private int GetNextTimeslotId() {
			return GetNextTimeslot ().Id;
		}

		private int GetPrevTimeslotId() {
			return GetPrevTimeslot ().Id;
		}

		/// <summary>
		/// A timestamp of 0 means the active timeslot's start. When the store finds no later slot,
		/// the active timeslot is returned so navigation stays put.
		/// </summary>
		private Timeslot GetNextTimeslot(int timestamp = 0) {
			if (timestamp == 0) {
				timestamp = activeTimeslot.StartTimestamp;
			}

			var nextTimeslot = timeslots.GetNextTimeslot (timestamp);

			if (nextTimeslot == null) {
				return activeTimeslot;
			} else {
				return nextTimeslot;
			}
		}

		/// <summary>
		/// Mirrors GetNextTimeslot, returning the active timeslot when no earlier slot exists.
		/// </summary>
		private Timeslot GetPrevTimeslot(int timestamp = 0) {
			if (timestamp == 0) {
				timestamp = activeTimeslot.StartTimestamp;
			}

			var prevTimeslot = timeslots.GetPrevTimeslot (timestamp);

			if (prevTimeslot == null) {
				return activeTimeslot;
			} else {
				return prevTimeslot;
			}
		}

		private void OnButtonToggleMyClicked(object sender, EventArgs args) {
			var button = (Button)sender;
			// Each row's button has the row's SessionDisplay as its BindingContext.
			var sessionDisplay = (SessionDisplay)button.BindingContext;

			timeslotSessions.toggleMySession (sessionDisplay, false);
		}

		private void OnButtonRemoveFromMyClicked(object sender, EventArgs args) {
			var button = (Button)sender;
			var sessionDisplay = (SessionDisplay)button.BindingContext;

			// Removes the row from the collection bound to the my-sessions list.
			mySessionDisplays.removeSession (sessionDisplay);
		}

		async void OnButtonQnAClicked(object sender, EventArgs args) {
			var button = (Button)sender;
			var sessionDisplay = (SessionDisplay)button.BindingContext;

			await Navigation.PushAsync(new QuestionPage(sessionDisplay));
		}
	}
}
