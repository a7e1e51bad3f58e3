/*
 * Shows one update in detail, with its comments and a comment entry, and binds everything to a
 * single SingleUpdateViewModel. SetUpdateId loads the update and its comments, and makes the
 * update's comment tap focus the entry. Focusing the entry or tapping the send icon scrolls the
 * page down.
 */
using System.Threading.Tasks;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace DALNONO.Mobile.Views.Social
{
    public partial class SingleUpdateItemView : KeyboardResizingAwareContentPage
    {
        readonly SingleUpdateViewModel ViewModel = new SingleUpdateViewModel();

        public SingleUpdateItemView()
        {
            InitializeComponent();
            BindingContext = ViewModel;

            commentText.Focused += async (sender, e) =>
            {
                await ScrollToBottom(false);
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                ViewModel.SendCommentCommand.Execute(null);
                await ScrollToBottom(true);
            };

            sendIconLabel.GestureRecognizers.Add(tapGestureRecognizer);


            // Makes the Android window resize when the soft keyboard opens.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ViewModelBase).Appearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public void SetUpdateId(string id)
        {
            ViewModel.Id = id;
            update.UpdateId = id;
            update.IsDetailView = true;
            update.OnAppear();
            commentList.FetchComments(id);
            update.OnCommentTap = new Command(obj => OpenComments());
        }

        public void OpenComments()
        {
            commentText.Focus();
        }

        public async Task ScrollToBottom(bool sendComment = false)
        {
            // Waits half a second before scrolling.
            await Task.Delay(500);
            // On Android the scroll target is the full content height. Elsewhere it is 500 less
            // after sending and 260 less on focus. For example, 1200 after sending gives y 700.
            await scroll.ScrollToAsync(0, scroll.Content.Height - (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android ? 0 : sendComment ? 500 : 260), true);
        }
    }
}
