/*
 * Turns an Entry red when its text, even empty, fails double parsing, and back to the default
 * color otherwise.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class RequiredFieldTriggerAction : TriggerAction<Entry>
    {
        protected override void Invoke(Entry entry)
        {
            double result;
            bool isValid = double.TryParse(entry.Text, out result);
            entry.BackgroundColor = isValid ? Color.Default : Color.Red;
        }
    }
}
