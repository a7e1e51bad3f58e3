using System;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DALNONO.Mobile.UI.Dialogs;
using Acr.UserDialogs;
using PropertyChanged;
using DALNONO.Mobile.StateStore;
using System.Threading.Tasks;
using TinyPubSubLib;

namespace DALNONO.Mobile.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged,
        IHasNavigation
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void TriggerChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the field.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            TriggerChanged(propertyName);
            return true;
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            TriggerChanged(propertyName);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            TriggerChanged(propertyName);
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            TriggerChanged(propertyName);
        }

        private INavigation _navigation;
        private IProgressDialog loadingPorgress;

        public ViewModelBase(IDialogBuilder dialogBuilder = null)
        {
            CanHardwareNavigateBackwards = true;
            // Without an injected builder, a new DialogBuilder creates the loading dialog.
            loadingPorgress = dialogBuilder == null
                ? new DialogBuilder().CreateLoadingDialog()
                : dialogBuilder.CreateLoadingDialog();
        }

        public virtual void Disappearing()
        {

        }

        /// <summary>
        /// Navigation must be injected onto property before you pass the object to the Page's BindingContext.
        /// </summary>
        public INavigation Navigation
        {
            // Throws instead of returning null, so a missing assignment shows up at the first use
            // of Navigation.
            get => _navigation ?? throw new Exception("Navigation is not assigned, make sure you assign " +
                              "it before passing the ViewModel to the BindingContext of the view.");
            set
            {
                // Skips PropertyChanged when the same instance is assigned again.
                if (Equals(_navigation, value))
                {
                    return;
                }

                _navigation = value;
                TriggerChanged(nameof(Navigation));
            }
        }
        public bool CanHardwareNavigateBackwards { get; set; }
        public bool IsBusy { get; set; }
        public bool HasAppeared { get; set; }

        /// <summary>
        /// Loading indicator appears
        /// </summary>
        public void LoadingStart()
        {
            // The IsShowing check keeps repeated LoadingStart calls from showing the dialog again.
            if (!loadingPorgress.IsShowing)
                loadingPorgress.Show();
        }
        /// <summary>
        /// Loading indicator disappears.
        /// </summary>
        public void Ready()
        {
            loadingPorgress.Hide();
        }

        /// <summary>
        /// Sets the IsBusy property to true
        /// </summary>
        public void SetBusy()
        {
            IsBusy = true;
        }
        /// <summary>
        /// Sets the IsBusy property to false
        /// </summary>
        public void SetReady()
        {
            IsBusy = false;
        }
        /// <summary>
        /// Shows a loading dialog displaying the text passed.
        /// </summary>
        /// <param name="text">The text which will be displayed in the Loading dialog.</param>
        /// <returns>Loading progress dialog.</returns>
        public static IProgressDialog Busy(string text)
        {
            // Passing true shows this dialog at once, whereas the constructors create theirs
            // hidden.
            return UserDialogs.Instance.Loading(text, null, null, true, MaskType.None);
        }

        public virtual void AppearingWithoutViewTracking()
        {
            AppearingMethod(false);
        }

        //Must be called when Xamarin.Forms.Page's are Appearing.
        public virtual void Appearing()
        {
            AppearingMethod();
        }

        /// <summary>
        /// HasAppeared is set before FirstAppear runs, so FirstAppear runs at most once per
        /// instance, even if Appearing is called again during it.
        /// </summary>
        void AppearingMethod(bool viewTracking = true)
        {
            if (!HasAppeared)
            {
                HasAppeared = true;
                FirstAppear();
            }

            if (viewTracking)
            {
                // GetType() gives the runtime type, so the event is recorded under the derived
                // screen's class name.
                TrackingHelper.TrackViewEvent(GetType().Name, null);
            }

            TinyPubSub.Publish(@"title-changed");

            // The returned task is not awaited, so this method returns before AppearingAsync
            // completes.
            AppearingAsync();
        }

        public virtual async Task AppearingAsync()
        {

        }

        public virtual void FirstAppear()
        {

        }
    }
}
