// Stand-in for Xamarin.Forms' Android platform: Forms.Init installs the platform services that
// Forms needs without a renderer, and FormsAppCompatActivity loads the app and plays the
// renderer's part for page appearing/disappearing, focus, alerts and opened addresses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        // Every address the app asked the platform to open.
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Runs the action at once on the calling thread. Xamarin.Forms on Android instead
            /// posts it to the UI thread and returns.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => throw new NotSupportedException("no animations without a renderer");
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            /// <summary>
            /// Every named size is 14 here, while Android maps each NamedSize to its own size.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
            public void QuitApplication() { }

            /// <summary>
            /// Records and prints the address instead of starting an Android view intent, as
            /// Xamarin.Forms on Android does.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
                OpenedUris.Add(uri);
                Console.WriteLine("(opened " + uri + ")");
            }

            /// <summary>
            /// The callback runs on thread-pool timer threads, not on the main thread as on
            /// Android.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        // The alert waiting for an answer, the focused element and the page on screen.
        public static AlertArguments Alert { get; private set; }
        public static VisualElement Focused { get; private set; }
        public static Page Shown { get; private set; }

        static FormsAppCompatActivity()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(FormsAppCompatActivity), Page.AlertSignalName, (page, args) => Alert = args);
        }

        public static void Answer(bool accept)
        {
            var alert = Alert;
            Alert = null;
            alert.SetResult(accept);
        }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Alert = null;
            Focused = null;
            Attach(application);
            application.DescendantAdded += (sender, e) => Attach(e.Element);
            application.MainPage.IsPlatformEnabled = true;
            application.SendStart();
            Shown = null;
            ShowCurrentPage();
        }

        static readonly HashSet<Element> attached = new HashSet<Element>();

        static void Attach(Element element)
        {
            if (!attached.Add(element))
                return;
            if (element is VisualElement visual)
                visual.FocusChangeRequested += OnFocusChangeRequested;
            if (element is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) => ShowCurrentPage();
                navigation.Popped += (sender, e) => ShowCurrentPage();
                navigation.PoppedToRoot += (sender, e) => ShowCurrentPage();
            }
            if (element is MultiPage<Page> multi)
                multi.CurrentPageChanged += (sender, e) => ShowCurrentPage();
            foreach (var child in ((IElementController)element).LogicalChildren)
                Attach(child);
        }

        // Sends appearing to the page now on screen, and disappearing to the one it replaces.
        static void ShowCurrentPage()
        {
            Page page = Application.Current.MainPage;
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            if (page == Shown)
                return;
            Shown?.SendDisappearing();
            Shown = page;
            page.SendAppearing();
        }

        static void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            var element = (VisualElement)sender;
            if (e.Focus && Focused != null && Focused != element)
                ((IElementController)Focused).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            Focused = e.Focus ? element : null;
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
            e.Result = true;
        }
    }
}
