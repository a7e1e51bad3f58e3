/*
 * Loads and shows the comments for one id and lets the user act on them. Setting the bindable
 * CommentIdProperty calls FetchComments, which asks the resolved StateStore.Actions for the data,
 * sorts its comment relations and binds the resulting comments on the main thread. Tapping an item
 * opens that user's profile. The edit tap offers deletion for the id stored in CommentId.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.Views.Social;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Controls
{
    public partial class CommentList : ContentView
    {
        /// <summary>
        /// Set by FetchComments; Handle_Edit_Tapped passes it as the first argument to
        /// RemoveComment.
        /// </summary>
        private string _commentId;

        #region Lifecycle

        public CommentList()
        {
            InitializeComponent();

            // Set empty binding
            BindingContext = new ObservableCollection<Comment>();
        }

        #endregion

        #region Events

        private async void Handle_Edit_Tapped(object sender, EventArgs e)
        {
            if (e is TappedEventArgs args)
            {
                // With a null title and no destruction button, only Cancel and one option are
                // offered; the choice is the tapped button's text.
                var choice = await Application.Current.MainPage.DisplayActionSheet(
                    null,
                    "Cancel",
                    null,
                    "Delete comment");

                if (!string.IsNullOrEmpty(choice))
                {
                    if (choice.Equals("Delete comment") && args.Parameter != null)
                    {
                        // The tapped item's parameter names the comment to remove, and CommentId
                        // names the id the list was fetched for.
                        Resolver.Resolve<StateStore.Actions>().RemoveComment(CommentId, args.Parameter.ToString());
                    }
                }
            }
        }

        private async void Handle_Tapped(object sender, EventArgs e)
        {
            if (e is TappedEventArgs args)
            {
                // A profile page is resolved on each tap and given the tapped parameter as its
                // user id before it is pushed.
                var page = Resolver.Resolve<UserProfileView>();
                page.SetUserId(args.Parameter.ToString());
                await Navigation.PushAsync(page);
            }
        }

        #endregion

        #region Functions

        public void FetchComments(string id)
        {
            // A null or empty id is ignored, so the current list stays on screen.
            if (!string.IsNullOrEmpty(id))
            {
                CommentId = id;

                var actions = Resolver.Resolve<StateStore.Actions>();
                var data = actions.FetchUpdate(id);

                if (data.CommentRelations != null)
                {
                    // Relations are rebuilt in ascending key order before FetchComments reads
                    // them; for example, keys 3, 1, 2 become 1, 2, 3.
                    data.CommentRelations = data.CommentRelations
                        .OrderBy(x => x.Key)
                        .ToList()
                        .ToDictionary(pair => pair.Key, pair => pair.Value);
                }

                actions.FetchComments(data);

                // The binding context is replaced on the UI thread because this method may be
                // called from elsewhere.
                Device.BeginInvokeOnMainThread(() => BindingContext = data?.Comments);
            }
        }

        #endregion

        #region Properties

        public static BindableProperty CommentIdProperty =
            BindableProperty.Create(
                nameof(CommentId),
                typeof(string),
                typeof(CommentList),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnCommentIdChanged);

        private static void OnCommentIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CommentList commentList)
            {
                if (newValue is string id)
                {
                    commentList.FetchComments(id);
                }
            }
        }

        public string CommentId
        {
            get => _commentId;
            // This setter only writes the field and raises PropertyChanged, without touching
            // CommentIdProperty, so the assignment in FetchComments does not re-enter
            // OnCommentIdChanged.
            set
            {
                // An ordinal match returns early, so setting the same id again raises no
                // notification.
                if (string.Equals(_commentId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _commentId = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
