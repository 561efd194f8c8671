/*
 * Shows the speakers in a list bound on each appearance, and opens a detail page for the tapped
 * speaker before clearing the selection so the same row can be tapped again.
 */
using System;

using CYLEVAN.DataAccess;
using CYLEVAN.Models;
using Xamarin.Forms;

namespace CYLEVAN
{
    public partial class SpeakersPage : ContentPage
    {
        private SpeakerDataAccess speakers;

        public SpeakersPage()
        {
            InitializeComponent();
            speakers = new SpeakerDataAccess();
        }

        protected override void OnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                // Only iOS gets this background image; other platforms keep their default.
                this.BackgroundImage = "bg__body.png";
            }

            base.OnAppearing();

            // The list is rebound every time the page appears, so it shows whatever Speakers
            // returns at that moment.
            this.BindingContext = speakers.Speakers;
        }

        private async void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this handler again with null; returning here
            // stops that second call from opening a page.
            if (((ListView)sender).SelectedItem == null)
            {
                return;
            }

            await Navigation.PushAsync(new SpeakerPage((Speaker)e.SelectedItem));
            ((ListView)sender).SelectedItem = null;
        }
    }
}
