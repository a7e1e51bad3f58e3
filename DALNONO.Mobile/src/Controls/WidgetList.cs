/*
 * Shows the store's widgets as a newest-first column of WidgetPresenter cards, followed by a "Load
 * more..." button. Cards arrive in a batch when the store publishes its widget collection, or one
 * by one through that collection's change events. Each card is placed with FindInsertPosition,
 * which keeps orderData as a descending copy of the card dates so that its indexes match card
 * positions. UpdateChildren then reveals only the first ShowingWidgets cards, tells each card
 * whether it appears, and puts the button back at the end.
 */
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.Controls;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using TinyPubSubLib;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class WidgetList : StackLayout
    {
        /// <summary>
        /// Dates of the cards in Children, sorted newest first. An index here is the position a
        /// card of that date takes, because the button always sits after the cards.
        /// </summary>
        List<DateTime> orderData = new List<DateTime>();
        /// <summary>
        /// Number of cards UpdateChildren makes visible; each "Load more..." click raises it by 5.
        /// </summary>
        public int ShowingWidgets = 6;

        Button moreButton;
        public WidgetList() : this(Resolver.Resolve<Store>()) { }

        /// <summary>
        /// Set by OnUserScroll. Until then, UpdateChildren pins an Android ScrollView parent to the
        /// top.
        /// </summary>
        bool hasScrolled = false;
        /// <summary>
        /// Makes the delayed notification opening in Widgets_CollectionChanged run at most once per
        /// list, since nothing here clears it.
        /// </summary>
        bool notificationScheduled;

        public WidgetList(DALNONO.Mobile.StateStore.Store store)
        {
            // The list starts transparent and fades in when the store hands it cards or cards are added.
            Opacity = 0;
            moreButton = new Button() { Margin = new Thickness(16, 30, 16, 0), IsVisible = false, Text = "Load more..." };
            Padding = new Thickness(0, 0, 0, 30);

            moreButton.Clicked += (sender, e) =>
            {
                ShowingWidgets += 5;
                TrackingHelper.TrackActionEvent("Load more", null);
                UpdateChildren();
            };
            Children.Add(moreButton);

            // A reset drops all cards and dates but keeps the button as the only child, so later
            // inserts still land before it.
            TinyPubSub.Subscribe("widgetReset", () =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    orderData = new List<DateTime>();
                    Children.Clear();
                    moreButton.IsVisible = false;
                    Children.Add(moreButton);
                    TinyPubSub.Publish("Loading_widget_started");
                });
            });

            store.Subscribe(s => s.Widgets,
                (widgets, _) =>
                {
                    // Later additions and removals on this collection go through
                    // Widgets_CollectionChanged.
                    widgets.CollectionChanged += Widgets_CollectionChanged;
                    foreach (var storedWidget in widgets.OrderByDescending(d => d.When))
                    {
                        // With n cards already placed, the returned index is at most n, which is
                        // the button's index, so each card goes before the button.
                        int childIndex = FindInsertPosition(storedWidget.When);
                        Children.Insert(childIndex, new WidgetPresenter() { Widget = storedWidget, IsVisible = false });
                    }
                    UpdateChildren();
                    if (widgets.Any())
                    {
                        this.FadeTo(1, 300);
                    }
                });
            TinyPubSub.Subscribe("got_notification", OpenNotification);
        }

        /// <summary>
        /// Lists of an earlier start in this process stay subscribed, to the messages and to their own store: only the
        /// running app's list opens the pending notification.
        /// </summary>
        private void OpenNotification()
        {
            Element root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }

            if (root == Application.Current)
            {
                NotificationHelper.HandleCurrentNotification(Navigation);
            }
        }

        public void OnUserScroll()
        {
            hasScrolled = true;
        }

        /// <summary>
        /// Runs all edits on the main thread. Removals drop the card and one matching date from
        /// orderData, additions insert a hidden card at its date's position, and UpdateChildren
        /// then re-applies visibility.
        /// </summary>
        void Widgets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var hasTemp = false;
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems.OfType<IWidget>())
                    {
                        var presenter = Children.OfType<WidgetPresenter>().FirstOrDefault(d => d.Widget.Equals(item));
                        if (presenter != null)
                        {
                            Children.Remove(presenter);
                            orderData.Remove(presenter.Widget.When);
                        }
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems.OfType<IWidget>())
                    {
                        var index = FindInsertPosition(item.When);
                        Children.Insert(index, new WidgetPresenter() { Widget = item, IsVisible = false });

                        // A TempUpdateWidget among the new items is what triggers the delayed
                        // OpenNotification below.
                        if (item is TempUpdateWidget)
                        {
                            hasTemp = true;
                        }
                    }
                    this.FadeTo(1, 300);
                }
                UpdateChildren();

                if (hasTemp && !notificationScheduled)
                {
                    notificationScheduled = true;
                    // 250 ms after the batch is placed, the list fades in again and opens the
                    // pending notification, if this list belongs to the running app.
                    Task.Delay(250).ContinueWith(arg =>
                    {
                        this.FadeTo(1, 300);
                        OpenNotification();
                    });
                }
            });
        }

        private void UpdateChildren()
        {
            try
            {
                // The button is taken out first so that only cards are counted and indexed below.
                Children.Remove(moreButton);
                //Show enabled views
                for (int i = 0; i < Children.Count; i++)
                {
                    // Example: with 8 cards and ShowingWidgets at 6, cards 0-5 are shown and get
                    // OnAppear, while cards 6 and 7 are hidden and get OnDisapear. The button
                    // stays visible because 8 > 6. After one click (11), all 8 cards show and the
                    // button hides.
                    var isShown = i < ShowingWidgets;
                    Children[i].IsVisible = isShown;

                    if (Children[i] is IHasAppearing appearingChild)
                    {
                        if (isShown)
                        {
                            appearingChild.OnAppear();
                        }
                        else
                        {
                            appearingChild.OnDisapear();
                        }
                    }
                }

                // Announced only when at least one card exists, since the button is out of
                // Children at this point.
                if (Children.Any())
                {
                    TinyPubSub.Publish("Loading_widget_finished");
                }

                moreButton.IsVisible = Children.Count > ShowingWidgets;
                Children.Add(moreButton);

                // Until the user has scrolled, an Android ScrollView parent jumps back to the top
                // without animation after each update.
                if (!hasScrolled && Parent is ScrollView scrollView && Device.RuntimePlatform == "Android")
                {
                    scrollView.ScrollToAsync(0, 0, false); //fix a prior scroll on Android
                }
            }
            catch (Exception e)
            {
                // Any failure in the update goes to ExceptionHelper.HandleSilent and is not
                // rethrown.
                ExceptionHelper.HandleSilent(e, "Layout updateflow");
            }
        }

        /// <summary>
        /// Records the date in orderData and returns its index in newest-first order. For example,
        /// dates [10:00, 9:00] plus 9:30 give [10:00, 9:30, 9:00] and index 1. With equal dates,
        /// IndexOf returns the first one, so the new card goes above older cards of that date.
        /// </summary>
        private int FindInsertPosition(DateTime when)
        {
            if (!orderData.Any())
            {
                orderData.Add(when);
                return 0;
            }
            orderData.Add(when);
            orderData = orderData.OrderByDescending(d => d).ToList();
            return orderData.IndexOf(when);
        }
    }
}
