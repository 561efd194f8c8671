using Xamarin.Forms;

using CYLEVAN.Models;
using CYLEVAN.DataAccess;

namespace CYLEVAN
{
	public partial class AlertPage : ContentPage
	{
		private Alert alert;

		public AlertPage (Alert _alert)
		{
			InitializeComponent ();
			alert = _alert;
		}

		protected override void OnAppearing ()
		{
			// We need to use a bg image on iOS, since the embedded image does NOT get resized accordingly
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}

			base.OnAppearing ();

			BindingContext = alert;

			var source = new HtmlWebViewSource ();
			source.BaseUrl = DependencyService.Get<IBaseUrl> ().Get ();
			// The stored body is wrapped in a page that links default.css, resolved against the
			// platform base URL.
			source.Html = "<html>\n<head>\n<link rel=\"stylesheet\" href=\"default.css\">\n</head>\n<body>" + alert.Body + "</body>\n</html>";


			richText.Source = source;

			// Runs on every appearance, including returning to this page.
			DependencyService.Get<INotificationAlert> ().MarkAlertRead (alert.Id);
		}
	}
}
