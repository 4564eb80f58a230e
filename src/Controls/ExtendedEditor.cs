/*
 * An Editor subclass that adds nothing to Editor's behaviour.
 */
using Xamarin.Forms;

namespace CreditCardReader.Controls
{
    public class ExtendedEditor : Editor
    {
    }
}
