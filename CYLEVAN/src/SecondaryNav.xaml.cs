/*
 * A navigation bar with home, alerts and search controls. Its alert button is registered in
 * App.subNavAlertButtons under the control's Id so the icon can be changed from elsewhere.
 * Focusing search outside a search page pushes a cached SearchPage, and typing inside one filters
 * its items into its BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using CYLEVAN.Models;
using CYLEVAN.DataAccess;

namespace CYLEVAN
{
	public partial class SecondaryNav : StackLayout
	{

		SearchPage searchPage;
		ObservableCollection<SearchItem> searchResults;
		SearchPage parentSearchPage;

		public bool isSearchPage { get; set; }

		public SecondaryNav()
		{
			isSearchPage = false;
			InitializeComponent();
			//register alert means for updating status notification
			if (buttonNotifications != null) {
				// The key is the element's Id, so each instance has one entry; OnDisappearing
				// removes it.
				App.subNavAlertButtons.Add (this.Id.ToString (),buttonNotifications);
			}
			buttonNotifications.Image = App.currentAlertIcon;
		}

		public void SetSearchFocus()
		{
			searchValue.Focus();
		}

		protected void OnAppearing()
		{
			if (buttonNotifications != null) {
				buttonNotifications.Image = App.currentAlertIcon;
			}
		}

		protected void OnDisappearing()
		{
			if (buttonNotifications != null) {
				if (App.subNavAlertButtons.ContainsKey (this.Id.ToString ())) {
					App.subNavAlertButtons.Remove (this.Id.ToString ());
				}
			}
		}


		void OnHomeClicked(object sender, EventArgs args)
		{
			var mainPage	= GetMainPage();
			var mainNav		= (NavigationPage) mainPage.Children[0];
			mainNav.PopToRootAsync();
			var programPage = (ProgramPage) mainNav.CurrentPage;
			programPage.ViewDashboard();
			mainPage.CurrentPage = mainNav;
		}

		MainPage GetMainPage()
		{
			Element target = this.Parent;
			// Walks up the parent chain until it reaches the MainPage ancestor.
			while(!(target is MainPage)) {
				target = target.Parent;
			}
			return (MainPage) target;
		}

		async void OnAlertsClicked(object sender, EventArgs args)
		{
			await Navigation.PushAsync(new AlertsPage());
		}

		async void OnSearchFocused(object sender, FocusEventArgs args)
		{
			if (isSearchPage == false) {
				// The SearchPage is created once per bar and reused on later focus events.
				if (searchPage == null) {
					searchPage = new SearchPage ();
				}
				await Navigation.PushAsync (searchPage, false);
			}
		}

		void OnSearchTextChanged(object sender, TextChangedEventArgs args)
		{
			// Acts only when the bar sits inside a SearchPage's content, two levels up; elsewhere
			// typing does nothing.
			if (Parent.Parent is SearchPage) {
				parentSearchPage = (SearchPage)Parent.Parent;
				var text = args.NewTextValue;
				// Empty text gives an empty list; otherwise the match is a case-insensitive
				// substring test on Terms, so "key" matches "Keynote".
				if (text.Length > 0) {
					searchResults = new ObservableCollection<SearchItem>((from term in parentSearchPage.searchItemDataAccess.SearchItems
																		  where term.Terms.ToLower().Contains(text.ToLower())
																		  select term)
																		 );
				} else {
					searchResults = new ObservableCollection<SearchItem>();
				}
				parentSearchPage.BindingContext = searchResults;
			}
		}

	}
}
