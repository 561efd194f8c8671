using CYLEVAN.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(BaseUrl))]
namespace CYLEVAN.Droid.Helpers
{
    // HTML bodies resolve default.css against the app's assets.
    public class BaseUrl : IBaseUrl
    {
        public string Get()
        {
            return "file:///android_asset/";
        }
    }
}
