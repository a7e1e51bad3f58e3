/*
 * Toolbar item that shows or hides itself by adding itself to or removing itself from the
 * ToolbarItems of the page held in its own Parent property. Every IsVisible change reapplies that
 * rule. The constructor schedules one extra pass 100 ms later, so values assigned after
 * construction take effect. Changing Parent alone neither adds nor removes the item.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class HideableToolbarItem : ToolbarItem
    {
        public static BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(HideableToolbarItem), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var item = bindable as HideableToolbarItem;
            // With no page assigned, the new value is stored but nothing moves. It is applied
            // later only by another IsVisible change or by the delayed startup pass.
            if (item.Parent == null)
            {
                return;
            }

            var items = item.Parent.ToolbarItems;
            // The Contains checks keep the item from being added twice or removed when it is
            // absent.
            if ((bool)newValue && !items.Contains(item))
            {
                items.Add(item);
            }
            else if (!(bool)newValue && items.Contains(item))
            {
                items.Remove(item);
            }
        });

        private ContentPage _parent;
        public HideableToolbarItem()
        {
            this.InitVisibility();
        }

        /// <summary>
        /// If Parent is still null when the delay ends, this pass does nothing.
        /// </summary>
        private async void InitVisibility()
        {
            await Task.Delay(100);
            this.OnIsVisibleChanged(this, false, this.IsVisible);
        }

        /// <summary>
        /// Hides ToolbarItem's own Parent; the visibility logic reads only this ContentPage.
        /// </summary>
        public ContentPage Parent
        {
            get => _parent;

            set
            {
                if (Equals(this._parent, value))
                {
                    return;
                }

                this._parent = value;
                this.OnPropertyChanged();
            }
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);

            set
            {
                if (this.IsVisible == value)
                {
                    return;
                }

                this.SetValue(IsVisibleProperty, value);
                this.OnPropertyChanged();
            }
        }

        private void OnIsVisibleChanged(BindableObject bindable, bool oldvalue, bool newvalue)
        {
            var me = bindable as HideableToolbarItem;
            if (me.Parent == null)
            {
                return;
            }

            IList<ToolbarItem> items = me.Parent.ToolbarItems;
            if (newvalue && !items.Contains(me))
            {
                items.Add(me);
            }
            else if (!newvalue && items.Contains(me))
            {
                items.Remove(me);
            }
        }
    }
}
