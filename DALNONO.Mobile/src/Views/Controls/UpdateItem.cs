/*
 * Builds a single update's view in code: a grid of labels, an avatar, a picture and a video
 * player, all bound to an Update object that becomes the view's binding context. Setting UpdateId
 * runs OnAppear, which asks Actions.FetchUpdate for that update only when the id is non-empty and
 * differs from the Id of the current context, so repeated appearances don't fetch again. Taps are
 * wrapped by Tap into commands that toggle the like, push pages through Open, or show the author's
 * menu for editing and deleting. The nested FuncConverter turns lambdas into one-way converters
 * for the labels' text and the media's visibility.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Controls.FormsVideoLibrary;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.Social;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Controls
{
    /// <summary>
    /// One team update: author, time, text, media, likes, comments and recipients. Its binding
    /// context is the store's Update for UpdateId, fetched on OnAppear.
    /// </summary>
    public class UpdateItem : ContentView, IHasAppearing
    {
        /// <summary>
        /// Any change of UpdateId calls OnAppear, so assigning an id fetches at once, even before
        /// the view appears; null or empty fetches nothing and leaves the old binding context in
        /// place.
        /// </summary>
        public static readonly BindableProperty UpdateIdProperty =
            BindableProperty.Create(nameof(UpdateId), typeof(string), typeof(UpdateItem), null, propertyChanged: (b, o, n) => ((UpdateItem)b).OnAppear());

        /// <summary>
        /// Defaults to true and only drives the comment count label's visibility.
        /// </summary>
        public static readonly BindableProperty ShowCommentsProperty =
            BindableProperty.Create(nameof(ShowComments), typeof(bool), typeof(UpdateItem), true);

        public UpdateItem()
        {
            // The 41-wide first and last columns hold the avatar and the menu glyph around a star
            // column; row 0 is fixed at 41 to fit them, and the rows below size to their content.
            var grid = new Grid
            {
                Padding = new Thickness(16),
                RowSpacing = 8,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 41 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 41 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 41 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var image = new UserImage();
            // Each binding here reads the BindingContext, so the view stays empty until OnAppear
            // puts an Update there.
            image.SetBinding(UserImage.UserIdProperty, nameof(Update.UserId));
            image.GestureRecognizers.Add(Tap(OpenAuthor));
            grid.Children.Add(image, 0, 0);

            var author = new Label();
            author.SetBinding(Label.TextProperty, nameof(Update.AuthorName));
            author.GestureRecognizers.Add(Tap(OpenAuthor));
            var time = new Label();
            time.SetBinding(Label.TextProperty, nameof(Update.CreatedRelativTimeString));
            grid.Children.Add(new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.Center, Children = { author, time } }, 1, 0);

            // The style is looked up while the view is being built, so the MaterialIconFont
            // resource must already be in the application resources; the glyph shows only when
            // IsMine is true.
            var more = new Label { Text = "\uE5D3", FontSize = 22, HorizontalTextAlignment = TextAlignment.Center, Style = (Style)Application.Current.Resources["MaterialIconFont"] };
            more.SetBinding(IsVisibleProperty, nameof(Update.IsMine));
            more.GestureRecognizers.Add(Tap(ShowMore));
            grid.Children.Add(more, 2, 0);

            var text = new Label();
            text.SetBinding(Label.TextProperty, nameof(Update.MainText));
            text.GestureRecognizers.Add(Tap(OpenComments));
            grid.Children.Add(text, 0, 1);
            // The span is set after Add, because Add gives only the column and row.
            Grid.SetColumnSpan(text, 3);

            var picture = new Image { Aspect = Aspect.AspectFill, HeightRequest = 240 };
            picture.SetBinding(Image.SourceProperty, nameof(Update.FirebaseImage));
            // Null, a non-string or an empty string hides the picture, so an update with no image
            // takes no space.
            picture.SetBinding(IsVisibleProperty, nameof(Update.FirebaseImage), converter: new FuncConverter(v => !string.IsNullOrEmpty(v as string)));
            var video = new VideoPlayer { HeightRequest = 240 };
            // An empty address gives a null source, not VideoSource.FromUri with an empty string.
            video.SetBinding(VideoPlayer.SourceProperty, nameof(Update.FirebaseVideo), converter: new FuncConverter(v => string.IsNullOrEmpty(v as string) ? null : VideoSource.FromUri((string)v)));
            video.SetBinding(IsVisibleProperty, nameof(Update.FirebaseVideo), converter: new FuncConverter(v => !string.IsNullOrEmpty(v as string)));
            grid.Children.Add(new StackLayout { Children = { picture, video } }, 0, 2);
            // The last child is the stack added just above, so this line must stay directly after
            // that Add.
            Grid.SetColumnSpan(grid.Children[grid.Children.Count - 1], 3);

            var like = new Label();
            // True shows Unlike and false shows Like, so the label offers the opposite of the
            // current state.
            like.SetBinding(Label.TextProperty, nameof(Update.ILikeThis), converter: new FuncConverter(v => (bool)v ? "Unlike" : "Like"));
            like.GestureRecognizers.Add(Tap(ToggleLike));
            var likes = new Label();
            // For example, 3 becomes "3 likes", and 1 becomes "1 likes".
            likes.SetBinding(Label.TextProperty, nameof(Update.NumberOfLikes), stringFormat: "{0} likes");
            // UpdateId is read when the tap happens, not when the view is built.
            likes.GestureRecognizers.Add(Tap(() => Open(new LikesView(), p => p.SetUpdateId(UpdateId))));
            var comments = new Label();
            comments.SetBinding(Label.TextProperty, nameof(Update.NumberOfComments), stringFormat: "{0} comments");
            // The source is this view, not the Update, so the label follows the ShowComments
            // setting.
            comments.SetBinding(IsVisibleProperty, new Binding(nameof(ShowComments), source: this));
            comments.GestureRecognizers.Add(Tap(OpenComments));
            var seen = new Label();
            seen.SetBinding(Label.TextProperty, nameof(Update.SeenBy), stringFormat: "Seen by {0}");
            seen.GestureRecognizers.Add(Tap(() => Open(Resolver.Resolve<RecipientsListView>(), p => p.SetUpdateId(UpdateId))));
            grid.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16, Children = { like, likes, comments, seen } }, 0, 3);
            Grid.SetColumnSpan(grid.Children[grid.Children.Count - 1], 3);

            Content = grid;
        }

        public string UpdateId
        {
            get => (string)GetValue(UpdateIdProperty);
            set => SetValue(UpdateIdProperty, value);
        }

        public bool ShowComments
        {
            get => (bool)GetValue(ShowCommentsProperty);
            set => SetValue(ShowCommentsProperty, value);
        }

        /// <summary>
        /// True on the update's own page, where the text does not open it again.
        /// </summary>
        public bool IsDetailView { get; set; }

        /// <summary>
        /// Run when the comments are tapped; without it the update's page opens.
        /// </summary>
        public ICommand OnCommentTap { get; set; }

        /// <summary>
        /// Null while the context is not an Update, as before the first fetch; the callers check
        /// for this.
        /// </summary>
        private Update Update => BindingContext as Update;

        public void OnAppear()
        {
            // With UpdateId "a" and a context whose Id is "a", nothing is fetched; with no
            // context, Update?.Id is null, differs from "a", and the fetch runs.
            if (!string.IsNullOrEmpty(UpdateId) && Update?.Id != UpdateId)
            {
                // Replacing the context rebinds every child binding at once.
                BindingContext = Resolver.Resolve<Actions>().FetchUpdate(UpdateId);
            }
        }

        public void OnDisapear()
        {
        }

        private static TapGestureRecognizer Tap(Action action)
        {
            return new TapGestureRecognizer { Command = new Command(action) };
        }

        private void ToggleLike()
        {
            if (Update != null)
            {
                // Sends the negation of the current state under UpdateId; the view does not change
                // ILikeThis itself.
                Resolver.Resolve<Actions>().LikeUpdate(UpdateId, !Update.ILikeThis);
            }
        }

        private void OpenComments()
        {
            // A set OnCommentTap takes precedence; on the detail page without it, the tap does
            // nothing.
            if (OnCommentTap != null)
            {
                OnCommentTap.Execute(null);
            }
            else if (!IsDetailView)
            {
                Open(new SingleUpdateItemView(), p => p.SetUpdateId(UpdateId));
            }
        }

        private void OpenAuthor()
        {
            if (!string.IsNullOrEmpty(Update?.UserId))
            {
                // Update.UserId is read again inside the lambda, which Open runs before the page
                // is pushed.
                Open(Resolver.Resolve<UserProfileView>(), p => p.SetUserId(Update.UserId));
            }
        }

        private async void ShowMore()
        {
            var page = Application.Current.MainPage;
            // The action sheet returns the caption of the chosen button, or "Cancel", so the
            // branches compare it with those texts.
            var choice = await page.DisplayActionSheet("Update", "Cancel", "Delete", "Edit");
            if (choice == "Edit")
            {
                var edit = Resolver.Resolve<CreateAndEditUpdateView>();
                edit.SetUpdateId(UpdateId);
                await Navigation.PushModalAsync(edit);
            }
            else if (choice == "Delete" && await page.DisplayAlert("Delete update", "Do you want to delete this update?", "Delete", "Cancel"))
            {
                // Runs only after the second alert returns true for its Delete button; on the
                // update's own page, that page is then popped.
                Resolver.Resolve<Actions>().DeleteUpdate(UpdateId);
                if (IsDetailView)
                {
                    await Navigation.PopAsync();
                }
            }
        }

        /// <summary>
        /// A one-way converter from a function.
        /// </summary>
        private class FuncConverter : IValueConverter
        {
            private readonly Func<object, object> convert;

            public FuncConverter(Func<object, object> convert)
            {
                this.convert = convert;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return convert(value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Any binding that writes back through these converters throws, so they may only
                // be used for one-way display.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// setUp runs before the push, so the page has its id before it appears; as async void, a
        /// failed push is not seen by the caller.
        /// </summary>
        private async void Open<T>(T page, Action<T> setUp) where T : Page
        {
            setUp(page);
            await Navigation.PushAsync(page);
        }
    }
}
