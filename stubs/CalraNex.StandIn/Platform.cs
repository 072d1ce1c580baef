// Stand-in for the phone's Xamarin.Forms platform (what Forms.Init and the renderers provide):
// the platform services behind Device, the system resources that Application asks for, and the
// main thread that runs the page's async handlers. Nothing is drawn; the alert dialog is the
// screen's (Screen.cs).
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalraNex.StandIn
{
    /// <summary>
    /// Device.PlatformServices for the stand-in: work runs at once on the calling thread, and an
    /// address to open is printed.
    /// </summary>
    public class PlatformServices : IPlatformServices
    {
        public TextWriter Output { get; set; } = Console.Out;

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public string RuntimePlatform => "StandIn";

        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => new StandInTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => input.GetHashCode().ToString("x8");
        public string GetMD5Hash(string input) => GetHash(input);
        public Color GetNamedColor(string name) => Color.Default;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("no network on the stand-in");
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the stand-in");
        public void OpenUriAction(Uri uri) => Output.WriteLine("open: " + uri);
        public void QuitApplication() { }
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException("no timers on the stand-in");

        class StandInTicker : Ticker
        {
            protected override void DisableTimer() { }
            protected override void EnableTimer() { }
        }
    }

    /// <summary>
    /// The platform's system styles, which Application reads when it starts: none here.
    /// </summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Runs the continuations and failures of the page's async handlers at once, printing a
    /// failure instead of ending the program.
    /// </summary>
    public class InlineContext : SynchronizationContext
    {
        readonly TextWriter output;

        public InlineContext(TextWriter output) => this.output = output;

        public override void Post(SendOrPostCallback d, object state) => Send(d, state);

        public override void Send(SendOrPostCallback d, object state)
        {
            try
            {
                d(state);
            }
            catch (Exception ex)
            {
                output.WriteLine("error: " + ex.Message);
            }
        }
    }
}
