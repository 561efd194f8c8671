/*
 * Lists the stored alerts newest first, switching between the list and an empty-state view, and
 * opens a tapped alert on its own page.
 */
using System;

using Xamarin.Forms;

using CYLEVAN.Models;
using CYLEVAN.DataAccess;

namespace CYLEVAN
{
	public partial class AlertsPage : ContentPage
	{
		private AlertDataAccess alerts;

		public AlertsPage ()
		{
			InitializeComponent ();
			alerts = new AlertDataAccess ();
		}

		protected override void OnAppearing ()
		{
			// We need to use a bg image on iOS, since the embedded image does NOT get resized accordingly
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}

			base.OnAppearing ();

			// Alerts is read once, in the constructor, so each appearance shows that same
			// snapshot; when it is empty the binding context is left unset.
			if (alerts.Alerts.Count > 0) {
				BindingContext = alerts.Alerts;
				listAlerts.IsVisible = true;
				noAlerts.IsVisible = false;
			} else {
				listAlerts.IsVisible = false;
				noAlerts.IsVisible = true;
			}

		}

		async void OnSelectedItem (object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing SelectedItem below raises this event again with null, and this check ends
			// that second call.
			if (((ListView)sender).SelectedItem == null)
				return;
			await Navigation.PushAsync (new AlertPage ((Alert)e.SelectedItem));
			((ListView)sender).SelectedItem = null;
		}
	}
}
