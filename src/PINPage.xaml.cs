/*
 * Shows a PIN entry page with no navigation bar, bound to a new PinAuthViewModel; Handle_Success
 * closes this modal page and, when the AutoScan setting is on, starts emulation on the app's first
 * tab.
 */
using System;
using CreditCardReader.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsPlugin.Iconize;
using CreditCardReader.Interfaces;

namespace CreditCardReader
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PINPage : ContentPage
	{
        public PINPage()
		{
            InitializeComponent ();

            NavigationPage.SetHasNavigationBar(this, false);
	        BindingContext = new PinAuthViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        private async void Handle_Success(object sender, EventArgs e)
        {
            // The modal page is closed before scanning starts.
            await Navigation.PopModalAsync(true);
            var settings = DependencyService.Get<ISettings>();
            if (settings.AutoScan)
            {
                // Requires the application's main page to be an IconTabbedPage whose first child
                // is a MainPage.
                var mainPage = ((IconTabbedPage)Application.Current.MainPage).Children[0] as MainPage;
                mainPage.Emulate_Clicked(this, null);
            }
        }
	}
}
