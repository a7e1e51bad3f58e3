using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Social
{
    public partial class CreateAndEditUpdateView : ContentPage
    {
    }
}
