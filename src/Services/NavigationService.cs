/*
 * Forwards modal push and pop to the INavigation passed to Init; calling either before Init throws
 * NullReferenceException.
 */
using CreditCardReader.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(CreditCardReader.Services.NavigationService))]

namespace CreditCardReader.Services
{
    public class NavigationService : INavigationService
    {
        INavigation navigation;
        public void Init(INavigation navigation)
        {
            this.navigation = navigation;
        }

        public void PopModalAsync(bool animated)
        {
            // The returned Task is dropped, so the call returns before the page is gone.
            navigation.PopModalAsync(animated);
        }

        public void PushModalAsync(Page page, bool animated)
        {
            navigation.PushModalAsync(page, animated);
        }
    }
}
