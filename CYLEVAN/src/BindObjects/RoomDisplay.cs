/*
 * Wraps a room for binding: a one-line summary of topic and level name, plus its loaded sessions,
 * each distinct Id wrapped once as a SessionDisplay.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using CYLEVAN.DataAccess;
using CYLEVAN.Models;
using Xamarin.Forms;

namespace CYLEVAN.BindObjects
{
	public class RoomDisplay
	{
		public RoomDisplay(Room _room)
		{
			this.room = _room;
	
			// build listData
			this.listData = room.Topic;
			// Topic "AI" with level "Level 2" gives "AI • Level 2"; an empty topic gives only
			// "Level 2", with no separator.
			if (this.listData.Length > 0) {
				this.listData += " • ";
			}
			this.listData += room.LevelName;

			this.sessions = new SessionDataAccess().GetRoomSessions(room.Id);
			this.sessionDisplays = new SessionCollection(string.Empty);

			var storedIds = new List<int>();
			foreach (var session in this.sessions)
			{
                // Repeated session Ids keep only their first occurrence in the display collection.
                if (!storedIds.Contains(session.Id))
                {
                  this.sessionDisplays.Add(new SessionDisplay(session));
                  storedIds.Add(session.Id);
                }
			}

            this.sessionDisplays.updateSessionActions(true);
		}

		public Room room { get; set; }
		public ObservableCollection<Models.Session> sessions { get; set; }
		public SessionCollection sessionDisplays { get; set; }
		public string listData { get; set; }

	}
}
