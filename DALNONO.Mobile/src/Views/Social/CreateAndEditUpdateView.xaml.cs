/*
 * Code-behind for a page that creates or edits an update. It resolves its view model, binds it,
 * and hands the view model an animation that shakes the recipients element. It also re-lays out
 * the editor on each text change and changes the page's bottom padding while the editor has focus.
 */
using System;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Social;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DALNONO.Mobile.Views.Social
{
    public partial class CreateAndEditUpdateView : ContentPage
    {
        private CreateAndEditUpdateViewModel viewModel;

        public CreateAndEditUpdateView()
        {
            // The view model is bound before InitializeComponent, so the XAML bindings resolve
            // against it as soon as they are created.
            viewModel = Resolver.Resolve<CreateAndEditUpdateViewModel>();
            viewModel.Navigation = this.Navigation;
            this.BindingContext = viewModel;
            InitializeComponent();
            myEditor.TextChanged += EditorMy_TextChanged;
            // The shake swings 15, 10, then 5 units to each side at 50 ms per step, about 300 ms
            // in all, then snaps back to 0.
            viewModel.ShakingElement = async () =>
            {
                uint stepDuration = 50;

                await selectRecipiantsElement.TranslateTo(-15, 0, stepDuration);
                await selectRecipiantsElement.TranslateTo(15, 0, stepDuration);
                await selectRecipiantsElement.TranslateTo(-10, 0, stepDuration);
                await selectRecipiantsElement.TranslateTo(10, 0, stepDuration);
                await selectRecipiantsElement.TranslateTo(-5, 0, stepDuration);
                await selectRecipiantsElement.TranslateTo(5, 0, stepDuration);

                selectRecipiantsElement.TranslationX = 0;
            };
        }

        private void EditorMy_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting two different values in a row raises two property changes, so the editor is
            // laid out again as its text grows.
            myEditor.VerticalOptions = LayoutOptions.Start;
            myEditor.VerticalOptions = LayoutOptions.StartAndExpand;
        }

        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).AppearingWithoutViewTracking();
            base.OnAppearing();
        }

        public void SetUpdateId(string id)
        {
            viewModel.Id = id;
        }

        private void EditorMy_Focused(object sender, FocusEventArgs e)
        {
            var insets = this.On<iOS>().SafeAreaInsets();
            // While editing, the bottom safe-area inset is dropped; EditorMy_Unfocused sets it
            // back to a fixed 32 rather than the device's value.
            insets.Bottom = 0;
            this.Padding = insets;
        }

        private void EditorMy_Unfocused(object sender, FocusEventArgs e)
        {
            var insets = this.On<iOS>().SafeAreaInsets();
            insets.Bottom = 32;
            this.Padding = insets;
        }
    }
}
