/*
 * Platform hook that downloads and stores the conference data.
 */
namespace CYLEVAN
{
	public interface IDataImport
	{
		void Download ();
	}
}
