using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CreditCardReader
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditPage : ContentPage
	{
		public EditPage ()
		{
			// Builds the controls of EditPage.xaml; this page sets no BindingContext itself.
			InitializeComponent ();
		}
	}
}
