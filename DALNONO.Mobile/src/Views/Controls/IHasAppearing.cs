/*
 * Declares the appear and disappear hooks for internal views that need them.
 */
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.Views.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DALNONO.Mobile.Views.Controls
{
    internal interface IHasAppearing
    {
        void OnAppear();
        void OnDisapear();
    }
}
