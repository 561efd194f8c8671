/*
 * Shows one GeneralInfo record: the record is the page's binding context, and its Body is wrapped
 * in an HTML document that links default.css and is loaded into the richText web view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CYLEVAN.Models;
using CYLEVAN.DataAccess;

namespace CYLEVAN
{
	public partial class GeneralInfoDetailPage : ContentPage
	{

		GeneralInfo generalInfo;

		public GeneralInfoDetailPage(GeneralInfo _generalInfo)
		{
			InitializeComponent ();
			generalInfo = _generalInfo;
		}

		protected override void OnAppearing()
		{
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}
			base.OnAppearing();
			this.BindingContext = generalInfo;

			var source = new HtmlWebViewSource();
			// The base URL lets the relative default.css link resolve against the address the
			// IBaseUrl service returns.
			source.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
			source.Html = @"<html>
<head>
<link rel=""stylesheet"" href=""default.css"">
</head>
<body>" + generalInfo.Body + "</body>\n</html>";
			richText.Source = source;

		}
	}
}
