namespace CreditCardReader
{
    using CreditCardReader.Controls;
    using FormsPlugin.Iconize;
    using CreditCardReader.ViewModels;
    using Xamarin.Forms;
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsPage : global::Xamarin.Forms.ContentPage
    {
		public SettingsPage ()
		{
            this.InitializeComponent();
		    // Each page gets a fresh view model; the XAML switches, PIN entries and Save bind to
		    // it.
		    this.BindingContext = new SettingsViewModel();
		}
    }
}
