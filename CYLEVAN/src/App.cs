using System.Collections.Generic;
using Xamarin.Forms;

namespace CYLEVAN
{
	public class App : Application
	{
		// Every data access class takes this lock around the shared SQLite connection.
		public static object masterCollisionLock = new object ();

		// True while the data import replaces the tables.
		public static bool isUpdating = false;

		public static int ScreenWidth;
		public static int ScreenHeight;

		// Alert buttons of every SecondaryNav, keyed by the element id.
		public static Dictionary<string, Button> subNavAlertButtons = new Dictionary<string, Button> ();
		public static string currentAlertIcon = "icon__alerts.png";

		public App ()
		{
			MainPage = new MainPage ();
		}
	}
}
