/*
 * Tabbed root page that tints the tab bar on iOS before appearing and, when the selected tab
 * changes, resets that tab's navigation stack to its first page.
 */
using System;
using Xamarin.Forms;


namespace CYLEVAN
{
    public partial class MainPage : TabbedPage
    {
        public MainPage()
        {
            InitializeComponent();
            
        }

        protected override void OnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
                BarBackgroundColor = Color.FromHex("#252525");
           
            base.OnAppearing();
          
        }

        public  void OnCurrentPageChanged(object sender, EventArgs e)
        {
	       // Each tab must be a NavigationPage, or this cast throws InvalidCastException.
	       NavigationPage currentPage = (NavigationPage)CurrentPage;
           currentPage.PopToRootAsync();
           
        }
    }
}
