/*
 * Platform hook giving the base URL that HTML page bodies resolve against.
 */
namespace CYLEVAN
{
	public interface IBaseUrl
	{
		string Get ();
	}
}
