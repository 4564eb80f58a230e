// Stand-in for the FormsPlugin.Iconize package, which is not served here: only the IconTabbedPage
// that the app creates. It is a plain TabbedPage; the tab icons are not drawn.
using Xamarin.Forms;

namespace FormsPlugin.Iconize
{
    public class IconTabbedPage : TabbedPage
    {
    }
}
