/*
 * Converts Unix seconds to local date text and gives the current Unix time. It also takes today's
 * conference day from the first loaded timeslot whose start falls on today's local date.
 */
using System;
using System.Linq;
using CYLEVAN.DataAccess;

namespace CYLEVAN
{
	public static class Utilities
	{
		public static string TimestampToDate (int timestamp)
		{
			return DateTimeOffset.FromUnixTimeSeconds (timestamp).ToLocalTime ().ToString ("dd.MM.yyyy HH:mm");
		}

		public static int GetCurrentUnixTime ()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		}

		/// <summary>
		/// The Day of the timeslots dated today, else 1.
		/// </summary>
		public static int GetCurrentDay ()
		{
			var today = DateTime.Today;
			var timeslot = new TimeslotDataAccess ().Timeslots.FirstOrDefault (
				t => DateTimeOffset.FromUnixTimeSeconds (t.StartTimestamp).ToLocalTime ().Date == today
			);
			return timeslot == null ? 1 : timeslot.Day;
		}
	}
}
