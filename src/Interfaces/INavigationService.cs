/*
 * Modal navigation wrapper; Init supplies the INavigation that later push and pop calls use.
 */
using Xamarin.Forms;

namespace CreditCardReader.Interfaces
{
    public interface INavigationService
    {
        void Init(INavigation navigation);
        void PushModalAsync(Page page, bool animated);
        void PopModalAsync(bool animated);
    }
}
