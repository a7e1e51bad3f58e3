/*
 * Hosts one widget inside a white card that shows a "Loading..." label until it is told to appear.
 * Setting Widget stores a factory for the real view: the widget itself when it is a View, and
 * otherwise its WidgetControl. The view is built and swapped in on the main thread once OnAppear
 * is called, or at once if the card has already appeared. OnAppear and OnDisapear are passed on to
 * that content when it also implements IHasAppearing.
 */
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.Views.Controls;
using System;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class WidgetPresenter : Frame, IHasAppearing
    {
        #region Widget
        public IWidget Widget
        {
            get => (IWidget)GetValue(WidgetProperty);
            set
            {
                // Equal values are ignored. SetValue raises WidgetBindingPropertyChangedDelegate
                // when the stored value changes.
                if (Equals(Widget, value))
                {
                    return;
                }
                SetValue(WidgetProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty WidgetProperty = BindableProperty.Create("Widget", typeof(IWidget), typeof(WidgetPresenter), null, propertyChanged: WidgetBindingPropertyChangedDelegate);

        private Func<View> viewToShow;
        private bool hasAppeared;

        public Func<View> ViewToShow
        {
            get => viewToShow;
            set
            {
                if (Equals(ViewToShow, value))
                {
                    return;
                }
                viewToShow = value;
                OnPropertyChanged();
            }
        }
        #endregion

        public WidgetPresenter()
        {
            if ("iOS" == Device.RuntimePlatform)
            {
                this.HasShadow = false;
            }
            Content = new Label() { Margin = new Thickness(20), HeightRequest = 80, Text = "Loading..." };
            Margin = new Thickness(10, 15, 10, 0);
            Padding = new Thickness(0);
            IsClippedToBounds = false;
            BackgroundColor = Color.White;
        }

        static void WidgetBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue) { return; }
            if (bindable is WidgetPresenter presenter)
            {
                if (newValue is IWidget widgetProvider)
                {
                    if (widgetProvider is View view)
                    {
                        presenter.ViewToShow = () => view;
                    }
                    else
                    {
                        presenter.ViewToShow = () => widgetProvider.WidgetControl;
                    }
                    // Before the first OnAppear, only the factory is stored, so the Loading label
                    // stays until the card is shown.
                    if (presenter.hasAppeared)
                    {
                        //We have appeared. Show ourselves..
                        presenter.ShowContent();
                    }
                }
                else
                {
                    // A null widget leaves the card empty, and OnAppear then skips ShowContent
                    // because Content is null.
                    presenter.Content = null;
                }
            }
        }

        public void ShowContent()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                hasAppeared = true;
                // Each call invokes ViewToShow again and replaces Content with its result, so
                // ViewToShow must be set before the card appears.
                Content = ViewToShow();
                if (Content is IHasAppearing appearing)
                {
                    appearing.OnAppear();
                }
            });
        }

        public void OnAppear()
        {
            if (this.Content != null)
            {
                ShowContent();
            }
            // The flag is set here as well as inside the queued ShowContent, so a Widget change
            // right after OnAppear already counts the card as appeared.
            hasAppeared = true;
        }

        public void OnDisapear()
        {
            hasAppeared = false;
            if (Content is IHasAppearing appearing)
            {
                appearing.OnDisapear();
            }
        }
    }
}
