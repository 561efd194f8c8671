using Xamarin.Forms;


namespace CYLEVAN
{
	/// <summary>
	/// Extend WebView with Base URL support.
	/// </summary>
	public class BaseUrlWebView : WebView
	{
		/// <summary>
		/// Declares no members of its own; all behaviour comes from WebView.
		/// </summary>
		public BaseUrlWebView ()
		{
		}
	}
}
