/*
 * Shows a question page for one session, binding it as context and pointing the questionBrowser
 * web view at a fixed question address followed by the session's SlidoQnA section id, set again on
 * each appearance.
 */
using CYLEVAN.BindObjects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CYLEVAN
{
    public partial class QuestionPage : ContentPage
    {
        SessionDisplay sessionDisplay;

        public QuestionPage(SessionDisplay _sessionDisplay)
        {
            InitializeComponent();
            sessionDisplay = _sessionDisplay;
        }

        protected override void OnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                BackgroundImage = "bg__body.png";
            }

            base.OnAppearing();

            BindingContext = sessionDisplay;
            questionBrowser.Source = "https://app.sli.do/event/YOUR_EVENT_ID/ask?section_id=" + sessionDisplay.session.SlidoQnA;
        }
    }
}
