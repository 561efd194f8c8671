/*
 * UI tests that drive the launched app through text commands and assert on the screen text that
 * Launch and Do return. They cover the map, rooms, speakers, info pages, search and alerts.
 * Launch, Do, Now, Tables and Forget come from the base class AppTest. Tables holds the rows the
 * app downloads, so a test can change them and launch again. Some tests call the data access
 * classes directly to check filtering and storage without the UI.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CYLEVAN.DataAccess;
using CYLEVAN.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace CYLEVAN.Tests
{
    public class BrowseTests : AppTest
    {
        [Fact]
        public void TheMapShowsLevelsRoomsAndARoomsSessions()
        {
            Launch();
            // Only the tail of each render is checked, so each assertion names the last visible
            // elements: the level tabs end with Level 3, followed by the chosen floor's image.
            Assert.EndsWith("[Level 3]\n[map__level1.png]", Do("tap Map"));
            Assert.EndsWith("[Level 3]\n[map__level2.png]", Do("tap Level 2"));
            Assert.EndsWith("• Expo - Stalls • Level 3\n• Lab - Level 2\n• Main hall - Keynotes • Level 1", Do("tap Rooms"));
            // A room's page shows its description and level, a map link and its sessions. View on
            // map then opens this room's level, 3.
            Assert.EndsWith("Stalls • Level 3\n[View on map]\n• Day three talk [My]", Do("tap Expo"));
            Assert.EndsWith("[map__level3.png]", Do("tap View on map"));
        }

        [Fact]
        public void AFloorPlanZoomsByPinchAndPansWithinTheScreen()
        {
            Launch();
            Do("tap Map");
            // The plan is found by its XAML name on the page now shown. It is given a fixed 720 by
            // 1280 layout so the pan limits below come from a known content size.
            var plan = (PinchyPannerContainer)FormsAppCompatActivity.Shown.FindByName("ViewLevel1");
            plan.Content.Layout(new Rectangle(0, 0, 720, 1280));
            var pinch = (IPinchGestureController)plan.GestureRecognizers.OfType<PinchGestureRecognizer>().Single();
            pinch.SendPinchStarted(plan, Point.Zero);
            // The first pinch of factor 3 takes the scale to 3. The second would give 9, but the
            // asserted scale stays at 4.
            pinch.SendPinch(plan, 3, Point.Zero);
            Assert.Equal(3, plan.Content.Scale);
            pinch.SendPinch(plan, 3, Point.Zero);
            Assert.Equal(4, plan.Content.Scale);
            var pan = (IPanGestureController)plan.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            // A huge negative pan is clamped to half the screen, 360 by 640, minus the scaled
            // content, 720*4 = 2880 and 1280*4 = 5120. That gives (-2520, -4480).
            pan.SendPan(plan, -10000, -10000, 1);
            Assert.Equal((360 - 720 * 4, 640 - 1280 * 4), (plan.Content.TranslationX, plan.Content.TranslationY));
            // A positive pan after that leaves the content at (0, 0).
            pan.SendPan(plan, 50, 50, 1);
            Assert.Equal((0, 0), (plan.Content.TranslationX, plan.Content.TranslationY));
        }

        [Fact]
        public void SpeakersAreListedByNameAndOpen()
        {
            Launch();
            Assert.EndsWith("# Speakers\n• Ana Novak\n• Bo Lee", Do("tap Speakers"));
            Assert.EndsWith("# Bo Lee\nBo Lee\nBo builds apps.", Do("tap Bo Lee"));
        }

        [Fact]
        public void InfoEntriesOpenTheirDetailAndFeedbackItsPoll()
        {
            Launch();
            Assert.EndsWith("# Info\n• Feedback\n• Venue", Do("tap Info"));
            Assert.EndsWith("# Venue\nNext to the station", Do("tap Venue"));
            // Back returns to the Info list first. The Feedback entry renders an embedded web view
            // for its poll instead of text.
            Assert.EndsWith("# Feedback\n(web https://app.sli.do/event/EVENT_ID/embed/polls/POLL_ID)", Do("back", "tap Feedback"));
        }

        [Fact]
        public void SearchResultsOpenThePageOfEveryType()
        {
            Launch();
            Assert.Contains("# Search", Do("tap Search"));
            // Each tuple holds a search term, the "Title - Type" row it must produce and text from
            // the page that row opens. There is one for each searchable type: session, speaker,
            // room, general info, alert and partner.
            foreach (var (terms, result, page) in new[] { ("open", "Keynote - Session", "About Keynote"), ("cloud", "Ana Novak - Speaker", "Ana runs clouds."),
                ("stalls", "Expo - Room", "• Day three talk"), ("station", "Venue - General info", "Next to the station"), ("fresh", "Fresh news - Alert", "Fresh body"),
                ("sponsor", "Acme - Partner", "# Acme\nGold\n[https://acme.test/]\nAcme body") })
            {
                // EndsWith checks that the matching row is the last one listed.
                Assert.EndsWith("• " + result, Do("type " + terms));
                Assert.Contains(page, Do("tap " + result));
                // Back returns to the search page, ready for the next term.
                Do("back");
            }
            Do("type acme", "tap Acme", "tap https://acme.test/");
            // Tapping a partner's link opens the URI outside the app, and the Forms test host
            // records it in OpenedUris.
            Assert.Equal(new Uri("https://acme.test/"), Forms.OpenedUris.Last());
            // A partner with a stall also shows a map link, which opens level 3.
            Assert.EndsWith("# Bits\nStall 7\n[View on map]\n[https://bits.test/]\nBits body", Do("back", "type bits", "tap Bits"));
            Assert.EndsWith("[map__level3.png]", Do("tap View on map"));
        }

        [Fact]
        public void SearchIgnoresLetterCaseAndEmptyTextClearsTheResults()
        {
            Launch();
            Assert.EndsWith("• Keynote - Session", Do("tap Search", "type KEYNOTE"));
            // Typing empty text clears the list, so no bullet row remains.
            Assert.DoesNotContain("•", Do("type "));
            // The filter is checked directly on the data access class, with upper case text
            // matching the stored mixed-case name.
            Assert.Equal(new[] { "Ana Novak" }, new SearchItemDataAccess().GetFilteredSearch("NOVAK").Select(item => item.Title));
        }

        [Fact]
        public void AlertsAreListedNewestFirstAndOpen()
        {
            Launch();
            var text = Do("tap icon__alerts");
            // Alerts are listed as "Title - date", with the date from Utilities.TimestampToDate.
            // The one from an hour ago (Now - 3600) comes before the one from two days ago (Now -
            // 172800).
            Assert.EndsWith("• Fresh news - " + Utilities.TimestampToDate(Now - 3600) + "\n• Old news - " + Utilities.TimestampToDate(Now - 172800), text);
            Assert.EndsWith("# Fresh news\nFresh body", Do("tap Fresh news"));

            // With the Alert rows cleared, the next launch downloads no alerts and the list shows
            // its empty message.
            Tables["Alert"].Clear();
            Launch();
            Assert.EndsWith("There are no alerts.", Do("tap icon__alerts"));
        }

        [Fact]
        public void TheAlertIconShowsNewUntilEveryAlertIsRead()
        {
            // Forget clears the stored state, so both alerts start unread.
            Forget();
            Assert.Contains("[icon__alerts_new.png]", Launch());
            // Reading one of the two alerts keeps the new icon. The plain icon appears only once
            // the second is read, and that read state survives a relaunch.
            Assert.Contains("[icon__alerts_new.png]", Do("tap icon__alerts", "tap Fresh news", "back", "back"));
            Assert.Contains("[icon__alerts.png]", Do("tap icon__alerts", "tap Old news", "back", "back"));
            Assert.Contains("[icon__alerts.png]", Launch());
        }

        [Fact]
        public void DataAccessGetsSavesInsertsDeletesAndFilters()
        {
            Launch();
            var items = new SearchItemDataAccess();
            // The emptiness is checked through a new instance, so it comes from storage and not
            // from a list held in memory.
            items.DeleteAll();
            Assert.Empty(new SearchItemDataAccess().SearchItems);
            items.InsertMultiple(new ObservableCollection<SearchItem> {
                new SearchItem { Id = 1, Title = "One", Type = "Room", Terms = "first" },
                new SearchItem { Id = 2, Title = "Two", Type = "Room", Terms = "second" } });
            // Save with an existing Id replaces that row, so Id 1 becomes "Uno" and no third row
            // appears.
            items.Save(new SearchItem { Id = 1, Title = "Uno", Type = "Room", Terms = "first" });
            items = new SearchItemDataAccess();
            Assert.Equal("Uno", items.Get(1).Title);
            items.Delete(items.Get(2));
            Assert.Equal(new[] { "Uno" }, new SearchItemDataAccess().SearchItems.Select(item => item.Title));
            // "FIR" matches the Terms value "first" while the title is "Uno", so filtering
            // searches Terms without regard to case.
            Assert.Equal(new[] { "Uno" }, items.GetFilteredSearch("FIR").Select(item => item.Title));
        }
    }
}
