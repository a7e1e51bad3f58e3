/*
 * Drives the site-picking screen. Appearing opens a loading dialog and runs LoadData, which
 * fetches the portals either with the access token or with the current code, then starts a
 * permission check whose callback looks up the device location. Once a location attempt ends,
 * whether it succeeds or throws, FilterResults gives each portal with coordinates a distance,
 * applies the search text and hides the loading dialog, so that dialog spans both the fetch and
 * the location lookup. Tapping an item through OpenItem marks it as the only selected one, and the
 * select command saves it to Settings, updates the remote user settings when a token exists and
 * publishes a settings-updated topic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.Views.Onboarding;
using Microsoft.AppCenter.Crashes;
using TinyPubSubLib;
using Xamarin.Essentials;
using Xamarin.Forms;
using XFPermissions = Xamarin.Essentials.Permissions;

namespace DALNONO.Mobile.ViewModels.Onboarding
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class SelectPortalViewModel : ViewModelBase
    {

        /// <summary>
        /// Created in Appearing and hidden in FilterResults, or when the user confirms that no
        /// portals could be fetched.
        /// </summary>
        IProgressDialog loadingIndicator;

        private readonly PortalCodeService _portalCodeService;
        private UserSettingsService _userSettingsService;
        private string _toggleAllText;
        private string _title;
        private string _searchValue;
        /// <summary>
        /// Holds the answer to the Android location disclosure; it starts false and is changed only
        /// when that disclosure is answered.
        /// </summary>
        private bool _responsUserDialogs;
        private bool _fromHomeView;
        private bool _isEnabledToSelect;
        private bool _validGpsCoordsExist;
        private Action _setBackNavigatioBar;
        private IList < PortalCodeObjItem> _availablePortals;
        private System.Collections.ObjectModel.ObservableCollection<PortalCodeObjItem> _filterdPortals;
        private PortalCodeObjItem _selectedPortal;
        private Xamarin.Essentials.Location _lastLocation;
        public string ToggleAllText {
            get {
                return this._toggleAllText;
            }
            set {
                if (string.Equals(this._toggleAllText, value, StringComparison.Ordinal)) {
                    return;
                }
                this._toggleAllText = value;
                TriggerChanged(nameof(ToggleAllText));
            }
        }
        public string Title {
            get {
                return this._title;
            }
            set {
                if (string.Equals(this._title, value, StringComparison.Ordinal)) {
                    return;
                }
                this._title = value;
                TriggerChanged(nameof(Title));
            }
        }
        private bool responsUserDialogs {
            get {
                return this._responsUserDialogs;
            }
            set {
                if (this._responsUserDialogs == value) {
                    return;
                }
                this._responsUserDialogs = value;
                TriggerChanged(nameof(responsUserDialogs));
            }
        }
        public bool FromHomeView {
            get {
                return this._fromHomeView;
            }
            set {
                if (this._fromHomeView == value) {
                    return;
                }
                this._fromHomeView = value;
                // BackIconIsVisible only mirrors this value, so its change is raised here too.
                TriggerChanged(nameof(BackIconIsVisible));
                TriggerChanged(nameof(FromHomeView));
            }
        }
        public string SearchValue {
            get {
                return this._searchValue;
            }
            set {
                if (string.Equals(this._searchValue, value, StringComparison.Ordinal)) {
                    return;
                }
                this._searchValue = value;
                TriggerChanged(nameof(SearchValue));
                // Every change of the search text reruns the filter at once, and that run also
                // hides the loading dialog.
                FilterResults();
            }
        }
        public bool IsEnabledToSelect {
            get {
                return this._isEnabledToSelect;
            }
            set {
                if (this._isEnabledToSelect == value) {
                    return;
                }
                this._isEnabledToSelect = value;
                TriggerChanged(nameof(IsEnabledToSelect));
            }
        }
        public bool ValidGpsCoordsExist {
            get {
                return this._validGpsCoordsExist;
            }
            set {
                if (this._validGpsCoordsExist == value) {
                    return;
                }
                this._validGpsCoordsExist = value;
                TriggerChanged(nameof(ValidGpsCoordsExist));
            }
        }
        public Action SetBackNavigatioBar {
            get {
                return this._setBackNavigatioBar;
            }
            set {
                if (object.Equals(this._setBackNavigatioBar, value)) {
                    return;
                }
                this._setBackNavigatioBar = value;
                TriggerChanged(nameof(SetBackNavigatioBar));
            }
        }
        public bool BackIconIsVisible {
            get {
                return FromHomeView;
            }
        }

        public IList<PortalCodeObjItem> AvailablePortals {
            get {
                return this._availablePortals;
            }
            set {
                // For the List instances LoadData assigns, object.Equals compares references, so
                // each fresh list raises a change.
                if (object.Equals(AvailablePortals, value)) {
                    return;
                }
                this._availablePortals = value;
                TriggerChanged(nameof(AvailablePortals));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<PortalCodeObjItem> FilterdPortals {
            get {
                return this._filterdPortals;
            }
            set {
                if (object.Equals(FilterdPortals, value)) {
                    return;
                }
                this._filterdPortals = value;
                TriggerChanged(nameof(FilterdPortals));
            }
        }
        public PortalCodeObjItem SelectedPortal {
            get {
                return this._selectedPortal;
            }
            set {
                if (object.Equals(SelectedPortal, value)) {
                    return;
                }
                this._selectedPortal = value;
                TriggerChanged(nameof(SelectedPortal));
            }
        }

        public Location LastLocation {
            get {
                return this._lastLocation;
            }
            set {
                if (object.Equals(LastLocation, value)) {
                    return;
                }
                this._lastLocation = value;
                TriggerChanged(nameof(LastLocation));
            }
        }

        public SelectPortalViewModel(PortalCodeService portalCodeService, UserSettingsService userSettingsService): base(null)
        {
            // The field already defaults to false, so this assignment raises no change.
            FromHomeView = false;
            _portalCodeService = portalCodeService;
            _userSettingsService = userSettingsService;
        }

        public override async void Appearing()
        {
            base.Appearing();
            // Each appearance replaces loadingIndicator with a new dialog; as an async void
            // override, this returns to the caller before LoadData finishes.
            loadingIndicator = UserDialogs.Instance.Loading();
            await LoadData();
        }

        protected void GetGeoLocation()
        {
            try
            {
                // The work is posted to the UI thread, so GetGeoLocation returns before any
                // permission check or location read; the outer catch only sees errors from
                // posting, while each inner catch still calls FilterResults so the list is shown
                // and the dialog hidden even without a location.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var status = await XFPermissions.CheckStatusAsync<XFPermissions.LocationWhenInUse>();

                        // The disclosure is offered only while Settings.LocationPermitionAndroid
                        // is false, and that flag is set true after this pass whether the dialog
                        // was accepted, denied or skipped because permission was already granted.
                        if (DeviceInfo.Platform == DevicePlatform.Android && Settings.LocationPermitionAndroid == false)
                        {
                            if (status != PermissionStatus.Granted)
                            {
                                // Prominent disclosure (Android)
                                var yes = await UserDialogs.Instance.ConfirmAsync("If you share your location with us we can show you the distance between you and sites you can choose from (when applicable). We do this because we want to make it easier to find the site closest to you.", "Access location", "ACCEPT", "DENY");
                                responsUserDialogs = yes;
                            }
                            Settings.LocationPermitionAndroid = true;
                        }

                        // The location is read when the disclosure was accepted, when permission
                        // is already granted, or on iOS whatever the status; otherwise
                        // LastLocation stays as it was.
                        if (responsUserDialogs || status == PermissionStatus.Granted || DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            var currentLocation = await Geolocation.GetLastKnownLocationAsync();

                            // A cached fix is preferred; only when none exists is a new
                            // high-accuracy fix requested with a two-second timeout, and a failure
                            // there lands in the catches below.
                            if (currentLocation == null)
                            {
                                currentLocation = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High, TimeSpan.FromSeconds(2)));
                            }
                            LastLocation = currentLocation;
                        }

                        FilterResults();
                    }
                    catch (FeatureNotSupportedException)
                    {
                        // Handle not supported on device exception
                        FilterResults();
                    }
                    catch (FeatureNotEnabledException)
                    {
                        // Handle not enabled on device exception
                        FilterResults();
                    }
                    catch (PermissionException)
                    {
                        // Handle permission exception
                        FilterResults();
                    }
                    catch (Exception)
                    {
                        // Unable to get location
                        FilterResults();
                    }
                });
            } catch (Exception ex)
            {
                TrackingHelper.TrackExceptionEvent(ex.Message, "Error GeoLocation");
            }
        }

        public async void AskPemitionForAndroid(Action onDone)
        {
            try
            {
                // Runs on every platform and requests no permission itself; the status only
                // decides whether ShouldShowRationale is called.
                var status = await XFPermissions.CheckStatusAsync<XFPermissions.LocationWhenInUse>();

                if (status == PermissionStatus.Granted)
                {
                    XFPermissions.ShouldShowRationale<XFPermissions.LocationWhenInUse>();
                }

                // An exception from the status check goes to the empty catch before this line, so
                // onDone runs only when the check completes.
                onDone?.Invoke();
            }
            catch (Exception)
            {
                // Something went wrong
            }
        }

        public override void Disappearing()
        {
            base.Disappearing();
        }

        public void FilterResults()
        {
            // An empty or null list only hides the loading indicator.
            if (AvailablePortals == null || !AvailablePortals.Any())
            {
                loadingIndicator.Hide();
                return;
            }

            // Distances are recomputed from LastLocation on every pass, before sorting; portals
            // without usable coordinates keep whatever Distance they already had.
            UpdateDistance(AvailablePortals);
            if (string.IsNullOrEmpty(_searchValue))
            {
                // OrderBy is stable, so portals with equal Distance keep the order of
                // AvailablePortals, which is name order with COORMW-GENERAL moved first for e-mail
                // users.
                FilterdPortals = new System.Collections.ObjectModel.ObservableCollection<PortalCodeObjItem>(AvailablePortals.OrderBy(d => d.Distance));
            }
            else
            {
                // Matching is a lower-cased substring test on Name: a search of "nor" keeps a
                // portal named "North Depot" because "north depot" contains "nor".
                var filterText = _searchValue.ToLower();
                FilterdPortals = new System.Collections.ObjectModel.ObservableCollection<PortalCodeObjItem>(AvailablePortals.Where(d => d.Name.ToLower().Contains(filterText)).OrderBy(d => d.Distance));
            }
            TriggerChanged("FilterdPortals");

            loadingIndicator.Hide();
        }

        public async Task LoadData()
        {
            if (Settings.IsEmailAuthenticated)
            {
                // A null result from the service stays null through the ?. chain, and the ?? then
                // gives -1 so the reorder below is skipped.
                var portals = (await _portalCodeService.GetAvailablePortalFromToken(Settings.AccessToken))?.OrderBy(x => x.Name).ToList();
                var generalIndex = portals?.FindIndex(x => x.PortalCode.Equals("COORMW-GENERAL")) ?? -1;
                // The portal with code COORMW-GENERAL is moved to the front after the name sort:
                // if it sits at index 2 of [A, B, G], RemoveAt(2) then Insert(0) gives [G, A, B].
                if (generalIndex != -1)
                {
                    var generalPortal = portals[generalIndex];
                    portals.RemoveAt(generalIndex);
                    portals.Insert(0, generalPortal);
                }
                AvailablePortals = portals;
            }
            else
            {
                var portals =await _portalCodeService.GetAvailablePortalCodeList(Settings.CurrentCode);
                AvailablePortals = portals?.OrderBy(x => x.Name).ToList();
            }

            // If the user confirms, the dialog is hidden and loading stops here; if they cancel,
            // execution falls through, and FilterResults later hides the dialog because
            // AvailablePortals is null.
            if (AvailablePortals == null)
            {
                var confirmed = await UserDialogs.Instance.ConfirmAsync("Could not fetch portals, you will need to sign-in again", "No portals found");
                if (confirmed)
                {
                    loadingIndicator.Hide();
                    return;
                }
            }

            // AskPemitionForAndroid is async void and not awaited, so Title below can be set
            // before the location callback runs.
            AskPemitionForAndroid(() =>
            {
                GetGeoLocation();
            });

            Title = Settings.ContractName;
        }

        private void UpdateDistance(IList<PortalCodeObjItem> availablePortals)
        {
            foreach (var site in availablePortals)
            {
                var lon = site.LocationLongitude;
                var lat = site.LocationLatitude;
                // Both coordinate strings must parse with the invariant culture, so a value like
                // "59.91" is read with a dot as the decimal point, and LastLocation must be set;
                // otherwise the site keeps its previous Distance and DistanceString.
                if (lon != null && lat != null && double.TryParse(lon, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var valueLon) && double.TryParse(lat, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var valueLat) && LastLocation != null)
                {
                    var dist = LastLocation.CalculateDistance(valueLat, valueLon, DistanceUnits.Kilometers);

                    site.Distance = dist;

                    // Under 1 km the value is shown in metres: 0.4567 km gives Math.Round(456.7) =
                    // 457, "457 m", and 12.6 km gives "13 km". Math.Round rounds halves to even,
                    // so 2.5 km shows as "2 km", and 0.9996 km shows as "1000 m".
                    if(dist < 1)
                        site.DistanceString = Math.Round(dist*1000) + " m";
                    else
                        site.DistanceString = Math.Round(dist) + " km";
                }
            }
        }

        /// <summary>
        /// Finish page and save data
        /// </summary>
        public ICommand SelectLocationCommand
        {
            get
            {
                // A new Command is built on each read of the property.
                return new Command(async () =>
                {
                    // In this class SelectedPortal is only set by OpenItem, so nothing is saved
                    // and no topic is published until an item has been tapped.
                    if (SelectedPortal != null)
                    {
                        SetBackNavigatioBar?.Invoke();
                        var feedbackService = Resolver.Resolve<IFeedbackService>();
                        feedbackService.SetUserAttribute(new Dictionary<string, string>() {
                            { "SelectedPortal", SelectedPortal.PortalCode },
                            { "LoggedIn", "True" }
                        });
                        // Local Settings are updated before the remote call, so the local choice
                        // stands even if the server update below fails.
                        SaveSettingsFromSelection(SelectedPortal);

                        if (!string.IsNullOrEmpty(Settings.MWAccessToken))
                        {
                            try
                            {
                                // The previous notification flags are read first and copied into
                                // the new settings object, so they keep their server values while
                                // the selected site code changes.
                                var prevSettings = await _userSettingsService.GetUserSettings(Settings.MWAccessToken);
                                await _userSettingsService.SetUserSettings(Settings.MWAccessToken, new UserSettings() { Id = Settings.MWAOAuthId, SelectedSiteCode = SelectedPortal.PortalCode, NewsNotification = prevSettings.NewsNotification, CommentNotification = prevSettings.CommentNotification, UpdateNotification = prevSettings.UpdateNotification, BirthdayNotification = prevSettings.BirthdayNotification });
                            }
                            catch (Exception e)
                            {
                                // A failure is recorded with App Center and the tracking helper
                                // but is not shown to the user.
                                var properties = new Dictionary<string, string>
                                {
                                    {"MWAOAuthId", Settings.MWAOAuthId },
                                    {"ex.meesage", e.Message },
                                    {"TokenValidTo", Settings.TokenValidTo.ToString("yyyy-MM-dd HH:mm:ss")},
                                    {"DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}
                                };
                                Crashes.TrackError(e, properties);
                                TrackingHelper.TrackExceptionEvent(e.Message, "Set User Settings Action", true, properties);
                            }
                        }
                        // Published whether or not the server update succeeded.
                        TinyPubSub.Publish(Topics.SETTINGS_UPDATED);

                        // The page is popped only when it was opened from the home view; otherwise
                        // this command does not navigate.
                        if (FromHomeView)
                        {
                            await Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync("Please select a portal to proceed", "No portal is selected");
                    }
                });
            }
        }

        public ICommand BackNavigationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The back-bar action runs before the pop, in the same order as in
                    // SelectLocationCommand.
                    SetBackNavigatioBar?.Invoke();
                    await Navigation.PopAsync();
                });
            }
        }

        public ICommand OpenItem => new Command(async item =>
        {
            var portal = item as PortalCodeObjItem;

            if (portal != null)
            {
                // IsEnabledToSelect is only ever set true, here.
                IsEnabledToSelect = true;
                // Selection is matched by Name, not by reference: items with any other name are
                // cleared, then the first item with the tapped item's name is set.
                FilterdPortals.Where(x => x.Name != portal.Name).ToList().ForEach(b => b.IsSelected = false);
                FilterdPortals.FirstOrDefault(p => p.Name.Equals(portal.Name)).IsSelected = true;
                // The collection instance itself is unchanged, so its change is raised by name.
                TriggerChanged("FilterdPortals");
                SelectedPortal = portal;
            }
            else
            {
                await UserDialogs.Instance.AlertAsync("Please select a portal to proceed", "No portal is selected");
            }
        });

        /// <summary>
        /// Save portal settings from selected item
        /// </summary>
        /// <param name="item"></param>
        public static void SaveSettingsFromSelection(PortalCodeObjItem item)
        {
            // Portal fields are written to Settings before the colors taken from the same item.
            Settings.UpdateFromPortal(item);
            Settings.SetColorsFromSettings(item);
        }
    }
}
