/*
 * Lists general info items and opens a page for the tapped one. The item whose Id equals
 * feedbackId opens FeedbackPage, and every other item opens GeneralInfoDetailPage with that item.
 * Selection is cleared after navigation so the same row can be tapped again.
 */
using System;

using Xamarin.Forms;

namespace CYLEVAN
{
    // MARK: - General Info page implementation

    public partial class GeneralInfoPage : ContentPage
    {
        private const int feedbackId = 443;

        public DataAccess.GeneralInfoDataAccess generalInfoDA;

        // MARK: - View Appearance

        public GeneralInfoPage()
        {
            InitializeComponent();

            generalInfoDA = new DataAccess.GeneralInfoDataAccess();
        }

        protected override void OnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                BackgroundImage = "bg__body.png";
            }

            base.OnAppearing();

            // Rebinding on each appearance, not once in the constructor, rereads GeneralInfos
            // whenever the page is shown.
            BindingContext = generalInfoDA.GeneralInfos;
        }

        // MARK: - Item selection handler

        private async void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
        {
            // Take care of the deselection because on dismissal it's not deselected (?).
            if (((ListView)sender).SelectedItem == null)
                return;

            // Reached only with a non-null selection, because clearing SelectedItem below fires
            // this handler again and the null check returns early.
            var info = (Models.GeneralInfo)e.SelectedItem;

            // Optional special-treatment.
            if (info.Id == feedbackId)
            {
                await Navigation.PushAsync(new FeedbackPage());
            }

            // Default (generic).
            else
            {
                await Navigation.PushAsync(new GeneralInfoDetailPage(info));
            }

            ((ListView)sender).SelectedItem = null;
        }
    }
}
