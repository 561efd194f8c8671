/*
 * A search screen whose results list is its BindingContext, filled by the embedded SecondaryNav as
 * the user types; picking a result opens a detail page that Factory chooses from the item's Type
 * and Id.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CYLEVAN.Models;
using CYLEVAN.DataAccess;

namespace CYLEVAN
{
	public partial class SearchPage : ContentPage
	{

		public SearchItemDataAccess searchItemDataAccess;

		async void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem back to null below raises this handler again with null;
			// returning here stops a second navigation.
			if (((ListView)sender).SelectedItem == null) { return; }
			var searchItem = (SearchItem)e.SelectedItem;
			ContentPage destination = Factory.GetPage(searchItem.Type, searchItem.Id);
			await Navigation.PushAsync(destination);
			((ListView)sender).SelectedItem = null; // empty selection
		}

		public SearchPage()
		{
			InitializeComponent();
			// Loads every search item once for each page instance; SecondaryNav filters this
			// in-memory list instead of querying the database.
			searchItemDataAccess = new SearchItemDataAccess();
		}

		protected override void OnAppearing()
		{
			if (Device.OS == TargetPlatform.iOS) {
				BackgroundImage = "bg__body.png";
			}
			base.OnAppearing();
			this.BindingContext = new ObservableCollection<SearchItem>();
			secNav.SetSearchFocus();
		}

	}

	static class Factory {
		/// <summary>
		/// Maps a Type string to its data access class and detail page. Each branch creates a new
		/// data access object, which reloads that table, and a Type that matches no case returns
		/// null.
		/// </summary>
		public static ContentPage GetPage(string _type, int _id) {
			switch(_type) {
			case "Alert":
				var alertDa = new AlertDataAccess();
				Alert alert = alertDa.Get(_id);
				return new AlertPage(alert);
			case "General info":
				var generalInfoDa = new GeneralInfoDataAccess();
				GeneralInfo generalInfo = generalInfoDa.Get(_id);
				return new GeneralInfoDetailPage(generalInfo);
			case "Partner":
				var partnerDa = new PartnerDataAccess();
				Partner partner = partnerDa.Get(_id);
				return new PartnerDetailPage(partner);
			case "Room":
				var roomDa = new RoomDataAccess();
				Room room = roomDa.Get(_id);
				return new RoomPage(room);
			case "Session":
				var sessionDa = new SessionDataAccess();
				Session session = sessionDa.Get(_id);
				var sessionDisplay = new BindObjects.SessionDisplay(session);
				return new SessionPage(sessionDisplay);
			case "Speaker":
				var speakerDa = new SpeakerDataAccess();
				Speaker speaker = speakerDa.Get(_id);
				return new SpeakerPage(speaker);
			}
			return null;
		}
	}

}
