/*
 * Platform hook that supplies the shared SQLite connection.
 */
using SQLite;

namespace CYLEVAN
{
	public interface IDatabaseConnection
	{
		SQLiteConnection DbConnection ();
	}
}
