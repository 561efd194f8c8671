/*
 * Displays a fixed web address in the page's feedbackBrowser control each time the page appears,
 * and sets a body background image on iOS only.
 */
using Xamarin.Forms;

namespace CYLEVAN
{
    public partial class FeedbackPage : ContentPage
    {
        public FeedbackPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                BackgroundImage = "bg__body.png";
            }

            base.OnAppearing();

            feedbackBrowser.Source = "https://app.sli.do/event/EVENT_ID/embed/polls/POLL_ID";
        }
    }
}
