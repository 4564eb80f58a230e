using CreditCardReader.Interfaces;
using FormsPlugin.Iconize;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CreditCardReader
{
    /// <summary>
    /// Main app implementation.
    /// Creates the tabbed pages and shows the PIN page first when it is enabled.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            var tabbedPage = new IconTabbedPage();
            // Home must stay the first child, because the auto scan below casts Children[0] to
            // MainPage.
            tabbedPage.Children.Add(new MainPage() { Icon = "fa-home", Title = "Home" });
            tabbedPage.Children.Add(new HistoryPage() { Icon = "fa-history", Title = "History" });
            tabbedPage.Children.Add(new SettingsPage() { Icon = "fa-gear", Title = "Settings" });

            var settings = DependencyService.Get<ISettings>();
            // With the PIN enabled, no automatic scan is started here.
            if (settings.UsePin)
            {
                // hide all the tabs and content of TabbedPage when showing PIN Page
                // we need that in order to handle back click navigation to home screen instead to PIN page in case the pin is disabled
                var pinPage = new PINPage();
                // The PIN page sits modally above the tabs, so leaving it returns to the tabs
                // rather than to a separate root. The push is not awaited.
                tabbedPage.Navigation.PushModalAsync(pinPage);

                MainPage = tabbedPage;
            }
            else
            {
                MainPage = tabbedPage;

                // Trigger automatic scan when opening the first page
                if (settings.AutoScan)
                {
                    (tabbedPage.Children[0] as MainPage).Emulate_Clicked(this, null);
                }
            }
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
