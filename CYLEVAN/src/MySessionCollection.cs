using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using CYLEVAN.BindObjects;
using CYLEVAN.Models;

namespace CYLEVAN
{
	/// <summary>
	/// Groups sessions by timeslot header; groupIndexes maps each header to its group's position.
	/// </summary>
	public class MySessionCollection : ObservableCollection<SessionCollection>
	{
		IDictionary<string, int> groupIndexes = new Dictionary<string, int> ();

		public MySessionCollection ()
		{
		}

		public string GroupTitle { get; set; }

		public void AddSession (SessionDisplay sessionDisplay)
		{
			// Get the group header from the item
			var groupHeader = GetGroupHeader (sessionDisplay);

			// Get the index of the collection for this group
			int indexOfCollection;
			if (groupIndexes.ContainsKey (groupHeader)) {
				indexOfCollection = groupIndexes [groupHeader];
			} else {
				indexOfCollection = AddGroup (groupHeader);
			}

			// Add the item to the group
			this [indexOfCollection].Add (sessionDisplay);
		}

		protected string GetGroupHeader (SessionDisplay sessionDisplay)
		{
			// Timeslots with the same start and end times share one group.
			return "Session " + sessionDisplay.timeslot.StartTime + " - " + sessionDisplay.timeslot.EndTime;
		}

		private int AddGroup (string groupHeader)
		{
			// The position is the count before adding, e.g. 2 existing groups give index 2.
			var indexOfCollection = base.Count;
			base.Add (new SessionCollection (groupHeader));
			groupIndexes.Add (groupHeader, indexOfCollection);
			return indexOfCollection;
		}

		public void removeSession (SessionDisplay sessionDisplay)
		{
			// Iterate through all collections of SessionGroup
			var removedSessionGroups = new List<SessionCollection> ();
			foreach (var sessionGroup in this) {
				// Check if the session display can be found in a particular group, remove it
				if (sessionGroup.Contains (sessionDisplay)) {
					// Deletes the stored pick before dropping the row from the group.
					sessionGroup.removeMySession (sessionDisplay);
					sessionGroup.Remove (sessionDisplay);

					if (sessionGroup.Count == 0) {
						removedSessionGroups.Add (sessionGroup);
					}
				}
			}

			// Empty groups are removed after the loop, since changing the collection while
			// enumerating it throws.
			foreach (var removedSessionGroup in removedSessionGroups) {
				this.groupIndexes.Remove (removedSessionGroup.collectionTitle);
				this.Remove (removedSessionGroup);
			}

			// Later groups moved up, so their stored positions follow.
			foreach (var sessionGroup in this) {
				groupIndexes [sessionGroup.collectionTitle] = this.IndexOf (sessionGroup);
			}
		}

		public void updateSessionActions (bool resetMySessions = false)
		{
			foreach (var sessionGroup in this) {
				sessionGroup.updateSessionActions (resetMySessions);
			}
		}
	}
}
