/*
 * Shows the poll for a session in the pollBrowser web view, building the source on each appearance
 * by appending the session's SlidoPoll value to a fixed embed address.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CYLEVAN.BindObjects;

namespace CYLEVAN
{
	public partial class RateSessionPage : ContentPage
	{

		SessionDisplay sessionDisplay;

		public RateSessionPage(SessionDisplay _sessionDisplay)
		{
			InitializeComponent ();
			sessionDisplay = _sessionDisplay;
		}

		protected override void OnAppearing()
		{
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}
			base.OnAppearing();
			pollBrowser.Source = "https://app.sli.do/event/YOUR_EVENT_ID/embed/polls/" + sessionDisplay.session.SlidoPoll;
		}

	}
}
