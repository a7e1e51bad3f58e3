using System;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.FaultReport
{
    /// <summary>
    /// The fault form page: the address it loads and what to do when the load fails.
    /// </summary>
    public class FaultReportWebViewModel : ViewModelBase
    {
        private string url;

        public string Url
        {
            get => url;
            set
            {
                if (string.Equals(url, value, StringComparison.Ordinal))
                {
                    return;
                }

                url = value;
                TriggerChanged(nameof(Url));
            }
        }

        /// <summary>
        /// Called by the page when the form fails to load.
        /// </summary>
        public Action<WebNavigatedEventArgs> OnErrorLoading { get; set; }
    }
}
