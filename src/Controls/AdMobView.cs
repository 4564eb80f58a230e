/*
 * A Xamarin.Forms View that only carries one bindable string, AdUnitId, which defaults to empty
 * and flows one-way from source to view; it defines no layout or drawing of its own.
 */
using Xamarin.Forms;

namespace CreditCardReader.Controls
{
    public class AdMobView : View
    {
        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create(propertyName: "AdUnitId",
                                returnType: typeof(string),
                                declaringType: typeof(AdMobView),
                                defaultValue: string.Empty,
                                defaultBindingMode: BindingMode.OneWay);

        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }
    }
}
