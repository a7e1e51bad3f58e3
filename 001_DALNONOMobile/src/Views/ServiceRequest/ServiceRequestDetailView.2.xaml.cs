using Xamarin.Forms;

namespace DALNONO.Mobile.Views.ServiceRequest
{
	public partial class ServiceRequestDetailView : ContentPage
	{
		/// <summary>
		/// Sets no BindingContext; the page's bindings depend on one being assigned externally.
		/// </summary>
		public ServiceRequestDetailView ()
		{
			InitializeComponent ();
		}
	}
}
