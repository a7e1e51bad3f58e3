// Stands in for Xamarin.CommunityToolkit's StateLayout attached properties: when CurrentState has
// a StateView, the layout's own children are hidden and that view is shown in their place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// Attached properties that switch a layout between its children and state views.
    /// </summary>
    public static class StateLayout
    {
        public static readonly BindableProperty StateViewsProperty = BindableProperty.CreateAttached(
            "StateViews", typeof(IList<StateView>), typeof(StateLayout), null, defaultValueCreator: b => new List<StateView>());

        public static readonly BindableProperty CurrentStateProperty = BindableProperty.CreateAttached(
            "CurrentState", typeof(LayoutState), typeof(StateLayout), LayoutState.None, propertyChanged: (b, o, n) => Apply(b as Layout<View>));

        private static readonly ConditionalWeakTable<Layout<View>, Shown> States = new ConditionalWeakTable<Layout<View>, Shown>();

        public static IList<StateView> GetStateViews(BindableObject b) => (IList<StateView>)b.GetValue(StateViewsProperty);

        public static void SetStateViews(BindableObject b, IList<StateView> value) => b.SetValue(StateViewsProperty, value);

        public static LayoutState GetCurrentState(BindableObject b) => (LayoutState)b.GetValue(CurrentStateProperty);

        public static void SetCurrentState(BindableObject b, LayoutState value) => b.SetValue(CurrentStateProperty, value);

        private static void Apply(Layout<View> layout)
        {
            if (layout == null)
            {
                return;
            }

            var shown = States.GetValue(layout, Watch);
            foreach (var view in shown.Added)
            {
                layout.Children.Remove(view);
            }

            foreach (var view in shown.Hidden)
            {
                view.IsVisible = true;
            }

            shown.Added.Clear();
            shown.Hidden.Clear();
            var state = GetCurrentState(layout);
            // This stub matches state views on StateKey alone, so in the Custom state it shows the
            // first Custom view. The toolkit also matches a custom state key.
            var stateView = GetStateViews(layout).FirstOrDefault(v => v.StateKey == state);
            if (state == LayoutState.None || stateView == null)
            {
                return;
            }

            foreach (var child in layout.Children.Where(c => c.IsVisible).ToList())
            {
                child.IsVisible = false;
                shown.Hidden.Add(child);
            }

            var count = stateView.Template == null ? 1 : Math.Max(1, stateView.RepeatCount);
            for (var i = 0; i < count; i++)
            {
                if ((stateView.Template == null ? stateView : stateView.Template.CreateContent()) is View view)
                {
                    shown.Added.Add(view);
                    layout.Children.Add(view);
                }
            }
        }

        /// <summary>
        /// Children added while a state view shows stay hidden until the state goes back.
        /// </summary>
        private static Shown Watch(Layout<View> layout)
        {
            var shown = new Shown();
            layout.ChildAdded += (s, e) =>
            {
                if (shown.Added.Count > 0 && e.Element is View view && !shown.Added.Contains(view) && view.IsVisible)
                {
                    view.IsVisible = false;
                    shown.Hidden.Add(view);
                }
            };
            return shown;
        }

        private class Shown
        {
            public List<View> Added { get; } = new List<View>();

            public List<View> Hidden { get; } = new List<View>();
        }
    }
}
