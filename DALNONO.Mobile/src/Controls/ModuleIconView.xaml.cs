/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its markup.
 */
using DALNONO.Mobile.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModuleIconView : ContentView
    {
        public ModuleIconView()
        {
            // Builds the children declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
