/*
 * Label that shows a user's name, and optionally a smaller title on a second line, for the UserId
 * it is given, read from the state store's UserNames. The constructor subscribes to the store with
 * a selector that maps state to a user entry and an action that writes that entry into
 * FormattedText. A new UserId re-runs the same selector through TriggerUpdate. While names are
 * missing, placeholder entries from UserName stand in for a real user.
 */
using System.Linq;

using Xamarin.Forms;

using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.StateStore;
using System;

namespace DALNONO.Mobile.Controls
{
    /// <summary>
    /// Control used to Text base on UserId provided
    /// </summary>
    public class UserNameLabel : Label
    {
        /// <summary>
        /// Changing ShowTitle does not re-run the selector, so the title appears or disappears at
        /// the next store update or UserId change.
        /// </summary>
        public static BindableProperty ShowTitleProperty =
            BindableProperty.Create(nameof(ShowTitle), typeof(bool), typeof(UserNameLabel), false,
                BindingMode.TwoWay,
                validateValue: null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ((UserNameLabel)bindable).ShowTitle = (bool)newValue;
                });
        public bool ShowTitle
        {
            get => (bool)GetValue(ShowTitleProperty);
            set
            {
                if (ShowTitle == value)
                {
                    return;
                }
                SetValue(ShowTitleProperty, value);
                OnPropertyChanged(nameof(ShowTitle));
            }

        }

        /// <summary>
        /// Handle returned by Subscribe, kept so TriggerUpdate can re-evaluate this selector on
        /// demand.
        /// </summary>
        private readonly StoreStateSelector selector;
        private readonly Store store;

        public UserNameLabel()
        {
            store = Resolver.Resolve<Store>();

            selector = store.Subscribe(
                state =>
                {
                    // A null or empty UserId gives Loading.
                    if (string.IsNullOrEmpty(UserId))
                    {
                        return Core.Services.UserName.Loading;
                    }

                    // A null or empty UserNames also gives Loading, so names not yet fetched are
                    // not reported as not found. With UserNames holding "a" and "b", UserId "c"
                    // gives NotFound.
                    if (UserId != null && state.UserNames != null)
                    {
                        if (state.UserNames.ContainsKey(UserId))
                        {                            
                            return state.UserNames[UserId];
                        }
                        else if (state.UserNames.Any())
                        {                            
                            return Core.Services.UserName.NotFound;
                        }
                    }
                    return Core.Services.UserName.Loading;
                },
                (user) =>
                {                    
                    // A null entry leaves the current text as it is.
                    if (user != null)
                    {                        
                        var formattedText = new FormattedString();
                        formattedText.Spans.Add(new Span { Text = user.Name });
                        if (ShowTitle)
                        {
                            // The title goes on a new line at font size 12, below the name.
                            formattedText.Spans.Add(new Span { Text = "\n" + user.Title, FontSize = 12 });
                        }

                        FormattedText = formattedText;
                       
                    }
                });
        }

        void TriggerUpdate()
        {
            store.EvalSubscriber(selector);
        }

        /// <summary>
        /// The default is "", so Loading is shown until an id is set. A null new value fails the
        /// string pattern, so setting null does not re-evaluate the selector.
        /// </summary>
        public static BindableProperty UserIdProperty =
            BindableProperty.Create(nameof(UserId), typeof(string), typeof(UserNameLabel), "",
                BindingMode.TwoWay,
                validateValue: null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is UserNameLabel label &&
                        newValue is string userId)
                    {
                        if (label.UserId != userId)
                        {
                            label.UserId = userId;
                        }

						label.TriggerUpdate();
                    }
                });

        public string UserId
        {
            get => (string)GetValue(UserIdProperty);
            set
            {
                // string.Equals compares ordinally, so assigning the same id is a no-op.
                if (string.Equals(UserId, value))
                {
                    return;
                }
                SetValue(UserIdProperty, value);
                OnPropertyChanged(nameof(UserId));
            }
        }
    }
}
