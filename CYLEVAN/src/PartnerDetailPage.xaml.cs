/*
 * Displays a Partner: it becomes the binding context, the map section shows only when a stall
 * number is present, the sponsor level shows only for type "Sponsor", and Body is rendered as
 * styled HTML.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CYLEVAN.Models;

namespace CYLEVAN
{
	public partial class PartnerDetailPage : ContentPage
	{

		Partner partner;

		public PartnerDetailPage(Partner _partner)
		{
			InitializeComponent ();
			partner = _partner;
		}

		protected override void OnAppearing()
		{
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}
			base.OnAppearing();
			this.BindingContext = partner;
			if(partner.StallNumber != null && partner.StallNumber != String.Empty) {
				this.mapWrapper.IsVisible = true;
			}
			SponsorLevel.IsVisible = partner.Type == "Sponsor";

			var source = new HtmlWebViewSource();
			source.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
			source.Html = @"<html>
<head>
<link rel=""stylesheet"" href=""default.css"">
</head>
<body>" + partner.Body + "</body>\n</html>";
			webViewBody.Source = source;
		}


		async void OnButtonMapClicked(object sender, EventArgs args)
		{
			await Navigation.PushAsync(new MapPage(3));
		}


		void Handle_URL_Click (object sender, EventArgs e)
		{
			var button = (Button)sender;
			// The button's own text is used as the address to open, so it has to be a well-formed
			// absolute URI or the Uri constructor throws.
			Device.OpenUri(new System.Uri(button.Text));
		}

	}
}
