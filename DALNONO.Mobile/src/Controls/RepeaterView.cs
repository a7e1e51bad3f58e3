/*
 * Rebuilds its whole child list whenever ItemsSource, ItemTemplate or the contents of an
 * observable source change. It never adds or removes views one by one. The source's
 * CollectionChanged handler moves from the old collection to the new one, so a replaced collection
 * no longer triggers rebuilds.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    /// <summary>
    /// A stack that shows one view per item of ItemsSource, built from ItemTemplate (a ViewCell
    /// template gives its View). The views are rebuilt when the source or its contents change.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var repeater = (RepeaterView)bindable;
                if (oldValue is INotifyCollectionChanged oldCollection)
                {
                    // Unsubscribing from the old collection keeps it from rebuilding this view, or
                    // holding it alive, after it has been replaced.
                    oldCollection.CollectionChanged -= repeater.ItemsChanged;
                }

                if (newValue is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += repeater.ItemsChanged;
                }

                repeater.Populate();
            });

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        /// <summary>
        /// When true (the default) new item views fade in.
        /// </summary>
        public static readonly BindableProperty AnimatedProperty = BindableProperty.Create(nameof(Animated), typeof(bool), typeof(RepeaterView), true);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public bool Animated
        {
            get => (bool)GetValue(AnimatedProperty);
            set => SetValue(AnimatedProperty, value);
        }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The collection may change off the UI thread, and Children may only be touched on the
            // main thread, so the rebuild is queued there.
            Device.BeginInvokeOnMainThread(Populate);
        }

        private void Populate()
        {
            Children.Clear();
            // Clearing comes first, so a null source or template leaves the stack empty rather
            // than showing stale views.
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector is asked once per item, so items in one list can get
                // different templates.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                // Content that is neither a ViewCell nor a View makes this cast throw.
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                Children.Add(view);
                if (Animated)
                {
                    view.Opacity = 0;
                    // FadeTo is not awaited, so all new views fade in together over 250 ms while
                    // the loop keeps going.
                    view.FadeTo(1, 250);
                }
            }
        }
    }
}
