/*
 * Platform hook for marking alerts read and refreshing the alerts icon.
 */
namespace CYLEVAN
{
	public interface INotificationAlert
	{
		void MarkAlertRead (int id);
		void UpdateAlertIcon ();
	}
}
