/*
 * Login page that delegates sign-in to its authView control, declared in the page markup.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IdentityModel.OidcClient;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms.Internals;

namespace DALNONO.Mobile.Views.Settings
{
    public partial class LoginView : ContentPage
    {
        public LoginView(){
            InitializeComponent();
        }
        public async Task Start(Action<List<LoginResult>> OnComplete){
            // Awaits the control's own Start, passing the caller's callback through unchanged
            // along with a fixed true flag.
            await authView.Start(OnComplete, true);
        }
    }
}
