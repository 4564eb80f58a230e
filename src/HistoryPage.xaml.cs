/*
 * Loads the compiled XAML, then binds the page to a new HistoryViewModel, so each page instance
 * gets its own view model.
 */
using CreditCardReader.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CreditCardReader
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryPage : ContentPage
    {
        public HistoryPage()
        {
            InitializeComponent();

            BindingContext = new HistoryViewModel();
        }
    }
}
