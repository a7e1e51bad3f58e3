using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Core.Utilities.Attributes;
using DALNONO.Mobile.Handlers;
using DALNONO.Mobile.Logic.Operations.Common;
using DALNONO.Mobile.Logic.Operations.Contact;
using DALNONO.Mobile.Logic.Operations.User;
using DALNONO.Mobile.Logic.Queries.Contact;
using DALNONO.Mobile.Logic.Queries.User;
using DALNONO.Mobile.ViewModels.Contact;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Contact
{
    [Module("contacts")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactView : Xamarin.Forms.ContentPage
	{
        /// <summary>
        /// Builds the page from its XAML markup, compiled ahead of time by the XamlCompilation
        /// attribute rather than parsed at runtime.
        /// </summary>
        public ContactView()
        {
            // Must run first: named controls from the markup stay null until it returns.
            InitializeComponent();
        }
    }
}
