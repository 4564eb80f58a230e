/*
 * Settings page whose compiled XAML layout binds to a new SettingsViewModel created for each page
 * instance.
 */
namespace CreditCardReader
{
    using CreditCardReader.Controls;
    using FormsPlugin.Iconize;
    using CreditCardReader.ViewModels;
    using Xamarin.Forms;
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
		public SettingsPage ()
		{
            this.InitializeComponent();
		    // Assigned after InitializeComponent, so the XAML-built controls' bindings resolve
		    // against this view model.
		    this.BindingContext = new SettingsViewModel();
		}
    }
}
