/*
 * Shows one speaker: fields bound to the speaker and the HTML body in a web view styled by
 * default.css.
 */
using Xamarin.Forms;

using CYLEVAN.Models;

namespace CYLEVAN
{
	public partial class SpeakerPage : ContentPage
	{
		Speaker speaker;

		public SpeakerPage (Speaker _speaker)
		{
			InitializeComponent ();
			speaker = _speaker;
		}

		protected override void OnAppearing ()
		{
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}
			base.OnAppearing ();
			// Set after base.OnAppearing on every appearance, like the web view source below.
			BindingContext = speaker;

			var source = new HtmlWebViewSource ();
			source.BaseUrl = DependencyService.Get<IBaseUrl> ().Get ();
			source.Html = "<html>\n<head>\n<link rel=\"stylesheet\" href=\"default.css\">\n</head>\n<body>" + speaker.Body + "</body>\n</html>";
			richText.Source = source;
		}
	}
}
