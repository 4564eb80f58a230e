// Stand-in for the phone's Xamarin.Forms platform: nothing is drawn, the program's own thread is
// the main thread, the browser is a line of text, and the app's properties are kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CreditCardReader.Phone
{
    public class HeadlessPlatform : IPlatformServices, ISystemResourcesProvider, IDeserializer
    {
        private readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
        private readonly string propertiesPath;
        private readonly TextWriter output;

        public HeadlessPlatform(string propertiesPath, TextWriter output)
        {
            this.propertiesPath = propertiesPath;
            this.output = output;
        }

        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => "Phone";

        /// <summary>
        /// Runs the action at once on the calling thread, where Xamarin.Forms platforms queue it on
        /// the UI thread and return before it runs.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        // Sizes do not matter on a text screen.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public void OpenUriAction(Uri uri) => this.output.WriteLine("Browser opens " + uri.OriginalString);

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(this.propertiesPath))
            {
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
            }

            using (var stream = File.OpenRead(this.propertiesPath))
            {
                return Task.FromResult((IDictionary<string, object>)this.serializer.ReadObject(stream));
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(this.propertiesPath))
            {
                this.serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }

            return Task.CompletedTask;
        }

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        /// <summary>
        /// Throws here, where Xamarin.Forms platforms start a timer that keeps calling back until
        /// the callback returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }
}
