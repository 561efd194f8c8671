// Stand-in for the Acr.UserDialogs package (not served): a confirm dialog handed on to
// Xamarin.Forms' Page.DisplayAlert of Application.Current.MainPage.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public Func<object> TopActivityFactory { get; private set; }

        public static void Init(Func<object> topActivityFactory)
        {
            Instance.TopActivityFactory = topActivityFactory;
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, okText, cancelText);
        }
    }
}
