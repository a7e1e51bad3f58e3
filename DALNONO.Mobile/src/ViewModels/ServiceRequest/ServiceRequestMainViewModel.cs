/*
 * Lists the user's open and closed service requests, loaded a page at a time from
 * ServiceRequestsService, and offers fault reporting through a web form, a QR scan or a phone
 * call. LoadFromMetadata fills metaData, which decides IsErrands, whether the QR option shows, and
 * which form address and phone number are used. The first load runs on FirstAppear when IsErrands
 * is set; the refresh and load-more commands load again, and IsBusy keeps to one load at a time.
 * Opening a form goes through OpenForm, and a form that fails to load, like a bad scan, ends on
 * the QR status page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DALNONO.Mobile.Contracts;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.ViewModels.FaultReport;
using DALNONO.Mobile.Views.FaultReport;
using DALNONO.Mobile.Views.ServiceRequest;
using Newtonsoft.Json.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.ServiceRequest
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    /// <summary>
    /// The user's open and closed service requests, a page at a time, and the ways to report a
    /// fault that the module's metadata offers: the form, a QR code and the service desk's phone.
    /// </summary>
    public class ServiceRequestMainViewModel : ViewModelBase, ITakesMetadata
    {
        private readonly ServiceRequestsService serviceRequestsService;
        /// <summary>
        /// Starts empty so its fields can be read before LoadFromMetadata runs; it is replaced
        /// whole when metadata arrives.
        /// </summary>
        private FaultReportMetaData metaData = new FaultReportMetaData();
        /// <summary>
        /// The last page fetched successfully; LoadMoreCommand asks for the one after it.
        /// </summary>
        private int pageNumber;
        private bool isErrands;
        private bool isRefreshing;
        private bool isMoreOpenItems;
        private bool isMoreCloseItems;
        private bool noOpneServiceIsVisible;
        private bool noClosedServiceIsVisible;
        /// <summary>
        /// Starts as Loading and becomes None after the first load attempt, whether it succeeded or
        /// failed.
        /// </summary>
        private LayoutState currentState = LayoutState.Loading;

        public ServiceRequestMainViewModel(ServiceRequestsService serviceRequestsService)
        {
            this.serviceRequestsService = serviceRequestsService;
            // The stored setting gives IsErrands a value before metadata arrives; LoadFromMetadata
            // overwrites it.
            IsErrands = Settings.ServiceRequestIsErrands;
        }

        public ObservableCollection<ServiceRequestEntity> OpenServiceRequestList { get; } = new ObservableCollection<ServiceRequestEntity>();

        public ObservableCollection<ServiceRequestEntity> CloseServiceRequestList { get; } = new ObservableCollection<ServiceRequestEntity>();

        /// <summary>
        /// Read from metaData on each access; LoadFromMetadata raises its change because it has no
        /// setter.
        /// </summary>
        public bool ShowQrCode => metaData.qrCode;

        public bool IsErrands
        {
            get => isErrands;
            set { isErrands = value; TriggerChanged(nameof(IsErrands)); }
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set { isRefreshing = value; TriggerChanged(nameof(IsRefreshing)); }
        }

        public bool IsMoreOpenItems
        {
            get => isMoreOpenItems;
            set { isMoreOpenItems = value; TriggerChanged(nameof(IsMoreOpenItems)); }
        }

        public bool IsMoreCloseItems
        {
            get => isMoreCloseItems;
            set { isMoreCloseItems = value; TriggerChanged(nameof(IsMoreCloseItems)); }
        }

        public bool NoOpneServiceIsVisible
        {
            get => noOpneServiceIsVisible;
            set { noOpneServiceIsVisible = value; TriggerChanged(nameof(NoOpneServiceIsVisible)); }
        }

        public bool NoClosedServiceIsVisible
        {
            get => noClosedServiceIsVisible;
            set { noClosedServiceIsVisible = value; TriggerChanged(nameof(NoClosedServiceIsVisible)); }
        }

        public LayoutState CurrentState
        {
            get => currentState;
            set { currentState = value; TriggerChanged(nameof(CurrentState)); }
        }

        /// <summary>
        /// Takes formUrl, phonenumber, qrCode and myErrands from the module, in either metadata
        /// form.
        /// </summary>
        public void LoadFromMetadata(object data)
        {
            // Both metadata forms are converted through a temporary module object into the same
            // FaultReportMetaData; other data keeps the current metaData but still refreshes
            // IsErrands and ShowQrCode from it.
            if (data is JObject obj)
            {
                metaData = new PortalObjModulesItem { Metadata = obj }.ToFaultReportMetaData();
            }
            else if (data is List<ModuleMetadata> list)
            {
                metaData = new SiteModule { Metadata = list }.ToFaultReportMetaData();
            }

            IsErrands = metaData.isErrands;
            TriggerChanged(nameof(ShowQrCode));
        }

        public override void FirstAppear()
        {
            base.FirstAppear();
            if (IsErrands)
            {
                // Queued on the main thread, so the load and its list changes start there after
                // FirstAppear returns.
                Device.BeginInvokeOnMainThread(async () => await LoadPage(0));
            }
        }

        public ICommand RefreshCommand => new Command(async () => await LoadPage(0));

        /// <summary>
        /// After pages 0 and 1 have loaded, this asks for page 2.
        /// </summary>
        public ICommand LoadMoreCommand => new Command(async () => await LoadPage(pageNumber + 1));

        public ICommand OnItemSelected => new Command<ServiceRequestEntity>(async item =>
        {
            var view = Resolver.Resolve<ServiceRequestDetailView>();
            view.SetServiceRequestItem(item);
            await Navigation.PushModalAsync(view);
        });

        public ICommand FillOutForm => new Command(async () => await OpenForm(metaData.formUrl));

        public ICommand Call => new Command(async () =>
        {
            await Launcher.OpenAsync(UriHelper.MakeCallableUri(metaData.phonenumber));
        });

        /// <summary>
        /// A scanned code is the address of the form for its place: an empty scan or one that is
        /// no web address, and a form that fails to load, end on the QR status page.
        /// </summary>
        public ICommand QR => new Command(async () =>
        {
            // Stays null when the scan throws, so a failed scan ends on the NoCode status.
            string code = null;
            try
            {
                code = await Resolver.Resolve<IBarcodeScanningService>().ScanAsync();
            }
            catch (Exception e)
            {
                ExceptionHelper.HandleSilent(e, "QR scan failed");
            }

            if (string.IsNullOrWhiteSpace(code))
            {
                await ShowQrStatus(QRFaultReasonEnum.NoCode);
            }
            else if (!Uri.TryCreate(code.Trim(), UriKind.Absolute, out var uri) || !uri.Scheme.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                // A code is accepted only as an absolute address whose scheme starts with http, so
                // plain text or a tel: code shows InvalidCode.
                await ShowQrStatus(QRFaultReasonEnum.InvalidCode);
            }
            else
            {
                await OpenForm(uri.ToString());
            }
        });

        private async Task OpenForm(string url)
        {
            var vm = Resolver.Resolve<FaultReportWebViewModel>();
            vm.Url = url;
            // Runs on the main thread; the form page is popped first, so the status page takes its
            // place instead of sitting on top of the failed form.
            vm.OnErrorLoading = e => Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PopAsync();
                await ShowQrStatus(QRFaultReasonEnum.ErrorLoadingReport);
            });
            await Navigation.PushAsync(new FaultReportWebView(vm));
        }

        private async Task ShowQrStatus(QRFaultReasonEnum reason)
        {
            var view = Resolver.Resolve<QRCodeStatusView>();
            // The resolved view must carry a QRCodeStatusViewModel as its BindingContext, or this
            // cast throws.
            var vm = (QRCodeStatusViewModel)view.BindingContext;
            vm.Reason = reason;
            // Passes on the service desk number so the status page can offer the call; an empty
            // number leaves CanCall false.
            vm.PhoneNumber = metaData.phonenumber;
            await Navigation.PushAsync(view);
        }

        /// <summary>
        /// Page 0 replaces both lists; a later page adds to the lists that have more.
        /// </summary>
        private async Task LoadPage(int page)
        {
            // A load already in progress makes later calls return at once, so a refresh during a
            // load-more is dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // Only a page-0 load sets IsRefreshing.
            IsRefreshing = page == 0;
            try
            {
                var result = await serviceRequestsService.GetServiceRequests(Settings.MWAccessToken, page.ToString());
                if (page == 0)
                {
                    OpenServiceRequestList.Clear();
                    CloseServiceRequestList.Clear();
                }

                // A later page adds only to a list whose previous response said more items were
                // left: with IsMoreOpenItems false and IsMoreCloseItems true, page 2 adds only its
                // closed items.
                if (page == 0 || IsMoreOpenItems)
                {
                    foreach (var item in result?.OpenServiceReuests ?? Enumerable.Empty<ServiceRequestEntity>())
                    {
                        OpenServiceRequestList.Add(item);
                    }
                }

                if (page == 0 || IsMoreCloseItems)
                {
                    foreach (var item in result?.ClosedServiceReuests ?? Enumerable.Empty<ServiceRequestEntity>())
                    {
                        CloseServiceRequestList.Add(item);
                    }
                }

                // Set only after a successful fetch, so after a failure LoadMoreCommand asks for
                // the same page again.
                pageNumber = page;
                // A null result counts as no more items in either list.
                IsMoreOpenItems = result?.IsMoreOpenServiceReuest ?? false;
                IsMoreCloseItems = result?.IsMoreCloseServiceReuest ?? false;
            }
            catch (Exception e)
            {
                // Reported silently; a failed fetch throws before the lists are cleared, so they
                // keep what they had.
                ExceptionHelper.HandleSilent(e, "Error loading service requests");
            }
            finally
            {
                // Set in finally so the empty-list flags and the end of the loading state hold
                // after a failure too.
                NoOpneServiceIsVisible = OpenServiceRequestList.Count == 0;
                NoClosedServiceIsVisible = CloseServiceRequestList.Count == 0;
                CurrentState = LayoutState.None;
                IsRefreshing = false;
                // IsBusy is cleared last, so no new load starts before the flags above are set.
                IsBusy = false;
            }
        }
    }
}
