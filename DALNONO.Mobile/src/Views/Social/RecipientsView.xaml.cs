using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Social
{
    /// <summary>
    /// Chooses who receives a new update; its binding context is the compose page's view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecipientsView : ContentPage
    {
        public RecipientsView()
        {
            InitializeComponent();
        }
    }
}
