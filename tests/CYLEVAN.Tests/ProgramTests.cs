/*
 * UI and data access tests for the programme: the On Now list, stepping between timeslots and
 * days, the personal list of picks, replacing a pick within a timeslot, and the session page.
 * Times are given relative to the base class's Now. Timeslot and session rows come from Tables,
 * which some tests edit before launching. Results are checked against the screen text that Launch
 * and Do return.
 */
using System.Linq;
using CYLEVAN.BindObjects;
using CYLEVAN.DataAccess;
using Launcher;
using Xunit;

namespace CYLEVAN.Tests
{
    public class ProgramTests : AppTest
    {
        [Fact]
        public void OnNowListsTheRunningSessionsAndHomeReturnsToIt()
        {
            var text = Launch();
            // The start screen lists the sessions of the timeslot running at Now, each with a Q&A
            // button. The talk from the earlier slot is absent.
            Assert.Contains("• Keynote [Q&A]\n• Workshop [Q&A]", text);
            Assert.DoesNotContain("Early talk", text);
            Assert.Contains("(web https://app.sli.do/event/YOUR_EVENT_ID/ask?section_id=qa101)", Do("tap Q&A in Keynote"));
            // From On Now, the Program tab opens on the current timeslot, 09:00 - 11:00.
            Assert.Contains("09:00 - 11:00", Do("back", "tap Program"));
            // Home returns to On Now, which shows no timeslot header.
            text = Do("tap Search", "back", "tap Home");
            Assert.Contains("• Keynote [Q&A]", text);
            Assert.DoesNotContain("09:00 - 11:00", text);
        }

        [Fact]
        public void OnNowShowsTheBreaksDescriptionOrThatNothingIsOn()
        {
            // Row 1 is made a break with a description, and On Now then shows that text.
            Tables["Timeslot"][1]["Type"] = "break";
            Tables["Timeslot"][1]["Description"] = "Talks paused";
            Assert.Contains("Talks paused", Launch());

            // With that timeslot gone, no slot covers Now, so the empty message appears.
            Tables["Timeslot"].RemoveAt(1);
            Assert.Contains("There are no sessions on now.", Launch());
        }

        [Fact]
        public void TheProgrammeStepsThroughTheTimeslotsOfADay()
        {
            Launch();
            var text = Do("tap Program");
            // The programme opens on the current slot with both arrows, and each session has an
            // add icon.
            Assert.Contains("[<]\n09:00 - 11:00\n[>]\n• Keynote [icon__add.png]\n• Workshop [icon__add.png]", text);
            // The earliest slot of the day shows only a forward arrow.
            Assert.Contains("[Day 3]\n08:00 - 09:00\n[>]\n• Early talk", Do("tap <"));
            // Two steps forward reach 11:00 - 12:00, which shows its description.
            Assert.Contains("[<]\n11:00 - 12:00\nCoffee in the foyer", Do("tap >", "tap >"));
            Assert.Contains("• Day two talk", Do("tap Day 2"));
            Assert.Contains("• Day three talk", Do("tap Day 3"));
        }

        [Fact]
        public void TheCurrentTimeslotIncludesItsStartAndExcludesItsEnd()
        {
            Launch();
            var timeslots = new TimeslotDataAccess();
            // An hour before Now falls in slot 12, an hour after in slot 13, and two hours after
            // in no slot.
            Assert.Equal(12, timeslots.GetCurrentTimeslot(Now - 3600).Id);
            Assert.Equal(13, timeslots.GetCurrentTimeslot(Now + 3600).Id);
            Assert.Null(timeslots.GetCurrentTimeslot(Now + 7200));
        }

        [Fact]
        public void PreviousAndNextStayWithinTheDay()
        {
            Launch();
            var timeslots = new TimeslotDataAccess();
            // Two hours before Now no previous slot is found. Slot 12's previous is 11 and its
            // next is 13, and slot 13 has no next.
            Assert.Null(timeslots.GetPrevTimeslot(Now - 7200));
            Assert.Equal(11, timeslots.GetPrevTimeslot(Now - 3600).Id);
            Assert.Equal(13, timeslots.GetNextTimeslot(Now - 3600).Id);
            Assert.Null(timeslots.GetNextTimeslot(Now + 3600));
        }

        [Fact]
        public void MyListAddsAndRemovesPicksGroupedByTimeslot()
        {
            Launch();
            Assert.Contains("• Keynote [icon__added.png]\n• Workshop [icon__add.png]", Do("tap Program", "tap icon__add.png in Keynote"));
            // My list groups picks under a header naming their timeslot.
            Assert.EndsWith("== Session 09:00 - 11:00\n• Keynote [Remove]", Do("tap My list"));
            Assert.DoesNotContain("Keynote", Do("tap Remove in Keynote"));
            // Removing from My list also deletes the stored selection.
            Assert.Empty(new SelectedSessionDataAccess().SelectedSessions);

            // Emptying a group that is not the last keeps the later groups' rows apart.
            var sessions = new SessionDataAccess();
            var groups = new MySessionCollection();
            foreach (var id in new[] { 103, 101, 104 })
                groups.AddSession(new SessionDisplay(sessions.Get(id)));
            groups.removeSession(groups[0][0]);
            groups.AddSession(new SessionDisplay(sessions.Get(102)));
            // Session 102 shares Keynote's timeslot, so it must join Keynote's group rather than
            // land in a later group.
            Assert.Equal(new[] { "Keynote", "Workshop" }, groups[0].Select(row => row.session.Title));

            // A pick that the programme dropped is left out, and the app still starts.
            Do("tap Program", "tap icon__add.png in Keynote");
            // This removes the first Session row, Keynote as the next asserts show, while it is
            // still picked. Screen.Start then relaunches on that data.
            Tables["Session"].RemoveAt(0);
            screen = Screen.Start();
            Assert.Contains("• Workshop [Q&A]", screen.Render());
            Assert.DoesNotContain("Keynote", Do("tap My list"));
        }

        [Fact]
        public void ASecondPickInATimeslotReplacesTheFirstOnlyWhenConfirmed()
        {
            Launch();
            Do("tap Program", "tap icon__add.png in Keynote");
            // With Keynote picked, adding Workshop from the same slot asks for confirmation first.
            Assert.StartsWith("! Replace session?", Do("tap icon__add.png in Workshop"));
            // No leaves the first pick in place.
            Assert.Contains("• Keynote [icon__added.png]\n• Workshop [icon__add.png]", Do("tap No"));
            Assert.Contains("• Keynote [icon__add.png]\n• Workshop [icon__added.png]", Do("tap icon__add.png in Workshop", "tap Yes"));
            // Yes swaps the picks, and exactly one stored selection remains, for session 102.
            Assert.Equal(102, new SelectedSessionDataAccess().SelectedSessions.Single().SessionId);
        }

        [Fact]
        public void TheSessionPageShowsTheSessionAndOpensItsPoll()
        {
            Launch();
            Assert.Contains("# Keynote\nKeynote\n09:00 - 11:00\n[Rate session]\nAbout Keynote", Do("tap Program", "tap Keynote"));
            // Rate session opens the session's poll in an embedded web view.
            Assert.Contains("(web https://app.sli.do/event/YOUR_EVENT_ID/embed/polls/poll101)", Do("tap Rate session"));
        }
    }
}
