/*
 * Shows one room with its sessions: the constructor wraps the room in a RoomDisplay that loads
 * them, OnAppearing binds it, picking a session opens its SessionPage, and the level button opens
 * MapPage on the room's level.
 */
using System;
using Acr.UserDialogs;
using CYLEVAN.BindObjects;
using CYLEVAN.Models;
using Xamarin.Forms;

namespace CYLEVAN
{
    public partial class RoomPage : ContentPage
    {
        Room room;
        RoomDisplay roomDisplay;

        public RoomPage(Room _room)
        {
            InitializeComponent();
            room = _room;
            roomDisplay = new RoomDisplay(room);
        }

        protected override void OnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                BackgroundImage = "bg__body.png";
            }

            base.OnAppearing();
            BindingContext = roomDisplay;

            roomSessions.IsVisible = true;
        }

        async void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = ((ListView)sender).SelectedItem;
            if (selectedItem == null)
            {
                // the selection was just cleared
                return;
            }

            // navigate to page
            await Navigation.PushAsync(new SessionPage((SessionDisplay)e.SelectedItem));
            ((ListView)sender).SelectedItem = null;
        }

        async void OnButtonLevelClicked(object sender, EventArgs args)
        {
            // Any level other than 2 or 3, including null, opens on the level-1 floor plan.
            await Navigation.PushAsync(new MapPage(room.Level));
        }

    	void OnButtonToggleMyClicked(object sender, EventArgs args)
    	{
            var button = (Button)sender;
            // The button sits in a session row, so its BindingContext is that row's
            // SessionDisplay, which is handed to the room's collection to toggle.
            var sessionDisplay = (SessionDisplay)button.BindingContext;

            roomDisplay.sessionDisplays.toggleMySession(sessionDisplay, false);
    	}
    }
}
