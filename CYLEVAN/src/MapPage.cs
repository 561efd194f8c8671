/*
 * Shows the map page with two tabs: a floor-plan tab with one view per level (1 to 3) and a list
 * tab of all rooms. The constructor builds a RoomDisplay for every room, which also loads each
 * room's sessions, and OnAppearing binds that list and redraws whichever tab was last active. The
 * click handler and the two display methods share the activeTab and activeLevel fields, so the
 * chosen tab and level survive going to a room and back. Picking a room in the list pushes a
 * RoomPage for it.
 */
using System;
using System.Collections.ObjectModel;
using CYLEVAN.BindObjects;
using CYLEVAN.DataAccess;
using CYLEVAN.Models;
using Xamarin.Forms;

namespace CYLEVAN
{
    public partial class MapPage : ContentPage
    {
        RoomDataAccess rooms;
        /// <summary>
        /// Filled once in the constructor and set as the page's BindingContext in OnAppearing.
        /// </summary>
        ObservableCollection<RoomDisplay> roomDisplays;
        int? activeLevel = null;
        /// <summary>
        /// Null until a tab is first drawn; 1 means floor plans, 2 means room list.
        /// </summary>
        int? activeTab = null;

        public MapPage(int? _level = 1)
        {
            InitializeComponent();

            rooms = new RoomDataAccess();
            roomDisplays = new ObservableCollection<RoomDisplay>();

            foreach (var room in rooms.Rooms)
            {
                roomDisplays.Add(new RoomDisplay(room));
            }

            // A null argument falls back to level 1 here.
            activeLevel = _level ?? 1;

            buttonDiagramBottom.WidthRequest = buttonDiagram.Width;
            buttonRoomListBottom.WidthRequest = buttonRoomList.Width;
        }

        protected override void OnAppearing()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                BackgroundImage = "bg__body.png";
            }

            base.OnAppearing();

            BindingContext = roomDisplays;
            // A null or unknown tab falls to the default case, so the first appearance shows the
            // floor plans.
            switch (activeTab)
            {
                case 1:
                default:
                    displayLayouts();
                    break;
                case 2:
                    displayRoomsList();
                    break;
            }
        }

        async void OnSelectedItem(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = ((ListView)sender).SelectedItem;
            // Setting SelectedItem to null after navigation raises this event again, which this
            // check ignores.
            if (selectedItem == null)
            {
                // the selection was just cleared
                return;
            }

            // navigate to room page
            var roomDisplay = (RoomDisplay)e.SelectedItem;
            // Selection is cleared only after the push completes, so the same room can be picked
            // again on return.
            await Navigation.PushAsync(new RoomPage(roomDisplay.room));

            ((ListView)sender).SelectedItem = null;
        }

        void displayLayouts(int? level = null)
        {
            activeTab = 1;
            // No level or 0 reuses the last level shown, so the Diagram button keeps the current
            // floor; with none yet, level 1 is used.
            if (level == null || level == 0)
            {
                level = activeLevel ?? 1;
            }

            // Any value other than 2 or 3 shows level 1 through the default case, though the raw
            // value is still stored in activeLevel below.
            switch (level)
            {
                case 1:
                default:
                    ViewLevel1.IsVisible = true;
                    ViewLevel2.IsVisible = false;
                    ViewLevel3.IsVisible = false;
                    buttonLevel1.TextColor = Color.FromHex("#EEC22D");
                    buttonLevel2.TextColor = Color.Black;
                    buttonLevel3.TextColor = Color.Black;
                    break;
                case 2:
                    ViewLevel1.IsVisible = false;
                    ViewLevel2.IsVisible = true;
                    ViewLevel3.IsVisible = false;
                    buttonLevel1.TextColor = Color.Black;
                    buttonLevel2.TextColor = Color.FromHex("#EEC22D");
                    buttonLevel3.TextColor = Color.Black;
                    break;
                case 3:
                    ViewLevel1.IsVisible = false;
                    ViewLevel2.IsVisible = false;
                    ViewLevel3.IsVisible = true;
                    buttonLevel1.TextColor = Color.Black;
                    buttonLevel2.TextColor = Color.Black;
                    buttonLevel3.TextColor = Color.FromHex("#EEC22D");
                    break;
            }

            layoutLevelSwitcher.IsVisible = true;
            RoomsView.IsVisible = false;

            buttonDiagram.TextColor = Color.FromHex("#EEC22D");
            buttonRoomList.TextColor = Color.White;

            buttonDiagramBottom.Color = Color.FromHex("#EEC22D");
            buttonRoomListBottom.Color = Color.Transparent;

            // The underline bars are resized to match their tab buttons each time a tab is drawn.
            buttonDiagramBottom.WidthRequest = buttonDiagram.Width;
            buttonRoomListBottom.WidthRequest = buttonRoomList.Width;

            activeLevel = level;
        }

        void displayRoomsList()
        {
            activeTab = 2;
            layoutLevelSwitcher.IsVisible = false;
            RoomsView.IsVisible = true;

            ViewLevel1.IsVisible = false;
            ViewLevel2.IsVisible = false;
            ViewLevel3.IsVisible = false;

            buttonRoomList.TextColor = Color.FromHex("#EEC22D");
            buttonDiagram.TextColor = Color.White;

            buttonRoomListBottom.Color = Color.FromHex("#EEC22D");
            buttonDiagramBottom.Color = Color.Transparent;

            buttonRoomListBottom.WidthRequest = buttonRoomList.Width;
            buttonDiagramBottom.WidthRequest = buttonDiagram.Width;
        }

        /// <summary>
        /// Shared click handler for the tab and level buttons; it matches the sender by reference
        /// against each named button.
        /// </summary>
        void OnButtonClicked(object sender, EventArgs args)
        {
            var btn = ((Button)sender);

            if (btn == buttonDiagram)
            {
                displayLayouts();
            }

            if (btn == buttonRoomList)
            {
                displayRoomsList();
            }

            if (btn == buttonLevel1)
            {
                displayLayouts(1);
            }

            if (btn == buttonLevel2)
            {
                displayLayouts(2);
            }

            if (btn == buttonLevel3)
            {
                displayLayouts(3);
            }
        }
    }
}
