/*
 * A page header control: a Grid whose bindable properties push their values into the named child
 * views that InitializeComponent creates (textBtn, btnSend, btnClose, btnOk). The Close, Send and
 * Ok commands are copied onto the matching buttons, and setting a non-null Send, Ok or TextBtn
 * command also makes that view visible. Clearing one of those commands never hides the view again.
 * The text action has no Command of its own; a tap recognizer reads TextBtnCommand at tap time.
 * Each CLR wrapper skips equal values before calling SetValue.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTop : Grid
    {
        /// <summary>
        /// Header has no changed callback, so setting it updates no child view from this class.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(PageTop), default(string), BindingMode.OneWay);

        /// <summary>
        /// The "Done" default is never copied into textBtn, because changed callbacks do not run
        /// for a property's default value. Null or empty values are skipped, so textBtn keeps its
        /// last text. For example, setting "Save" and then "" still shows "Save".
        /// </summary>
        public static readonly BindableProperty TextBtnProperty = BindableProperty.Create(nameof(TextBtn), typeof(string), typeof(PageTop), "Done", BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            PageTop pageTop = (PageTop)bindable;
            if (!string.IsNullOrEmpty(newValue as string))
            {
                pageTop.textBtn.Text = (string)newValue;
            }
        });

        public static readonly BindableProperty SendBtnIsEnableProperty = BindableProperty.Create(nameof(SendBtnIsEnable), typeof(bool), typeof(PageTop), true, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            PageTop pageTop = (PageTop)bindable;
            // Only the opacity changes here: true gives 1 and false gives 0.5. The button's
            // Command and its input are left as they are.
            pageTop.btnSend.Opacity = (bool)newValue ? 1 : .5;
        });

        public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(nameof(CloseCommand),
            typeof(ICommand),
            typeof(PageTop),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PageTop pageTop = (PageTop)bindable;
                // This is a reference comparison of the two values; an unchanged value skips the
                // assignment.
                if (newValue != oldValue)
                {
                    if (newValue != null)
                    {
                        pageTop.btnClose.Command = (ICommand)newValue;
                    }
                    else
                    {
                        pageTop.btnClose.Command = null;
                    }
                }
            });

        public static readonly BindableProperty SendCommandProperty = BindableProperty.Create(nameof(SendCommand),
            typeof(ICommand),
            typeof(PageTop),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // The SendCommandParameter callback sets the parameter separately, so the command
                // and its parameter can be bound in either order.
                PageTop pageTop = (PageTop)bindable;
                if (newValue != oldValue)
                {
                    if (newValue != null)
                    {
                        pageTop.btnSend.Command = (ICommand)newValue;
                        // The null branch below does not reset IsVisible, so the send button stays
                        // shown after the command is cleared.
                        pageTop.btnSend.IsVisible = true;
                    }
                    else
                    {
                        pageTop.btnSend.Command = null;
                    }
                }
            });

        public static readonly BindableProperty SendCommandParameterProperty = BindableProperty.Create(nameof(SendCommandParameter),
            typeof(object),
            typeof(PageTop),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PageTop pageTop = (PageTop)bindable;

                if (newValue != oldValue)
                {
                    if (newValue != null)
                    {
                        // The button passes this object to SendCommand when it is tapped; it does
                        // not go to the other buttons.
                        pageTop.btnSend.CommandParameter = newValue;
                    }
                    else
                    {
                        pageTop.btnSend.CommandParameter = null;
                    }
                }
            });

        public static readonly BindableProperty OkCommandProperty = BindableProperty.Create(nameof(OkCommand),
                    typeof(ICommand),
                    typeof(PageTop),
                    null,
                    BindingMode.TwoWay,
                    propertyChanged: (bindable, oldValue, newValue) =>
                    {
                        PageTop pageTop = (PageTop)bindable;
                        if (newValue != oldValue)
                        {
                            if (newValue != null)
                            {
                                pageTop.btnOk.Command = (ICommand)newValue;
                                // As with send, the ok button is shown on the first non-null
                                // command and is never hidden by this class.
                                pageTop.btnOk.IsVisible = true;
                            }
                            else
                            {
                                pageTop.btnOk.Command = null;
                            }
                        }
                    });

        public static readonly BindableProperty TextBtnCommandProperty = BindableProperty.Create(nameof(TextBtnCommand),
            typeof(ICommand),
            typeof(PageTop),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PageTop pageTop = (PageTop)bindable;
                // Only visibility is set here; the command is not attached to textBtn. The tap
                // handler fetches TextBtnCommand on each tap, so replacing the command needs no
                // rewiring.
                if (newValue != oldValue && newValue != null)
                {
                    pageTop.textBtn.IsVisible = true;
                }
            });

        public PageTop()
        {
            // This must run before anything else, because it creates textBtn and the other named
            // views that the callbacks and the recognizer below use.
            InitializeComponent();
            // The recognizer belongs to the label that shows the text action.
            TapGestureRecognizer textBtnTap = new TapGestureRecognizer();
            textBtnTap.Tapped += (s, e) =>
            {
                // The command runs with a null parameter, and CanExecute is not checked. A tap
                // does nothing while no command is set.
                TextBtnCommand?.Execute(null);
            };
            textBtn.GestureRecognizers.Add(textBtnTap);
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set
            {
                // The ordinal comparison treats "Ok" and "ok" as different, so a change in case
                // still updates the value.
                if (string.Equals(Header, value, StringComparison.Ordinal))
                    return;
                SetValue(HeaderProperty, value);
                // SetValue already raises PropertyChanged when the value changes, so listeners
                // receive a second notification for the same change. Every wrapper below follows
                // this same pattern.
                OnPropertyChanged(nameof(Header));
            }
        }

        public string TextBtn
        {
            get => (string)GetValue(TextBtnProperty);
            set
            {
                if (string.Equals(TextBtn, value, StringComparison.Ordinal))
                    return;
                SetValue(TextBtnProperty, value);
                OnPropertyChanged(nameof(TextBtn));
            }
        }

        public bool SendBtnIsEnable
        {
            get => (bool)GetValue(SendBtnIsEnableProperty);
            set
            {
                // Comparing the unboxed bool means setting the current value again raises no
                // notification.
                if (SendBtnIsEnable == value)
                    return;
                SetValue(SendBtnIsEnableProperty, value);
                OnPropertyChanged(nameof(SendBtnIsEnable));
            }
        }

        public ICommand CloseCommand
        {
            get => (ICommand)GetValue(CloseCommandProperty);
            set
            {
                // object.Equals falls back to the command's own Equals, so an equal but distinct
                // command instance is ignored.
                if (object.Equals(CloseCommand, value))
                    return;
                SetValue(CloseCommandProperty, value);
                OnPropertyChanged(nameof(CloseCommand));
            }
        }

        public ICommand SendCommand
        {
            get => (ICommand)GetValue(SendCommandProperty);
            set
            {
                if (object.Equals(SendCommand, value))
                    return;
                SetValue(SendCommandProperty, value);
                OnPropertyChanged(nameof(SendCommand));
            }
        }

        public object SendCommandParameter
        {
            get => GetValue(SendCommandParameterProperty);
            set
            {
                // Two parameters are compared by value equality here, while the changed callback
                // compares them by reference.
                if (object.Equals(SendCommandParameter, value))
                    return;
                SetValue(SendCommandParameterProperty, value);
                OnPropertyChanged(nameof(SendCommandParameter));
            }
        }

        public ICommand OkCommand
        {
            get => (ICommand)GetValue(OkCommandProperty);
            set
            {
                if (object.Equals(OkCommand, value))
                    return;
                SetValue(OkCommandProperty, value);
                OnPropertyChanged(nameof(OkCommand));
            }
        }

        public ICommand TextBtnCommand
        {
            get { return (ICommand)GetValue(TextBtnCommandProperty); }
            set
            {
                if (object.Equals(TextBtnCommand, value))
                    return;
                SetValue(TextBtnCommandProperty, value);
                OnPropertyChanged(nameof(TextBtnCommand));
            }
        }
    }
}
