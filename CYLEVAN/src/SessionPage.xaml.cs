/*
 * Shows one session: its time range, bound fields and an HTML body in a web view, with a button to
 * rate it.
 */
using System;
using Xamarin.Forms;

using CYLEVAN.BindObjects;

namespace CYLEVAN
{
	public partial class SessionPage : ContentPage
	{
		SessionDisplay sessionDisplay;

		public SessionPage (SessionDisplay _sessionDisplay)
		{
			InitializeComponent ();
			sessionDisplay = _sessionDisplay;
		}

		/// <summary>
		/// Everything is rebuilt each time the page appears, including on return from
		/// RateSessionPage.
		/// </summary>
		protected override void OnAppearing ()
		{
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}
			base.OnAppearing ();
			BindingContext = sessionDisplay;
			labelTime.Text = sessionDisplay.timeslot.StartTime + " - " + sessionDisplay.timeslot.EndTime;

			var source = new HtmlWebViewSource ();
			// Without this base URL the relative default.css link has nothing to resolve against.
			source.BaseUrl = DependencyService.Get<IBaseUrl> ().Get ();
			source.Html = "<html>\n<head>\n<link rel=\"stylesheet\" href=\"default.css\">\n</head>\n<body>" + sessionDisplay.session.Body + "</body>\n</html>";
			richText.Source = source;
		}

		async void OnButtonRateClicked (object sender, EventArgs args)
		{
			await Navigation.PushAsync (new RateSessionPage (sessionDisplay));
		}
	}
}
