using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CreditCardReader
{
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class EditPage : global::Xamarin.Forms.ContentPage
	{
		public EditPage ()
		{
			InitializeComponent ();
		}
	}
}
