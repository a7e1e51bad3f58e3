/*
 * Supplies a web page view with the URL to load, taken from module metadata that arrives either as
 * a JSON object or as a list of ModuleMetadata entries. Both paths pass the url through
 * UriHelper.UrlWithApiKey, with a flag that is true when the adduserdata value is "1". They then
 * mark the model as loaded from metadata and set LastLoadedUrl and Url to the result. OpenOnDevice
 * hands the last loaded URL to the device launcher.
 */
namespace DALNONO.Mobile.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using DALNONO.Mobile.Core.Services;
    using DALNONO.Mobile.Helpers;
    using DALNONO.Mobile.UI.Dialogs;
    using Newtonsoft.Json.Linq;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class PageWebViewModel : ViewModelBase, ITakesMetadata
    {
        private string url;
        private string lastLoadedUrl;
        private string title;
        private string barerToken;
        private bool isLoadedFromViewModel;

        public string Url
        {
            get => url;
            set
            {
                if (string.Equals(url, value))
                {
                    return;
                }

                url = value;
                OnPropertyChanged(nameof(Url));
            }
        }

        public string LastLoadedUrl
        {
            get => this.lastLoadedUrl;
            set
            {
                if (string.Equals(lastLoadedUrl, value))
                {
                    return;
                }

                lastLoadedUrl = value;
                // OpenOnDevice reads lastLoadedUrl when it runs, and it is notified here so that
                // bindings fetch a fresh command.
                OnPropertyChanged(nameof(OpenOnDevice));
                OnPropertyChanged(nameof(LastLoadedUrl));
            }
        }

        public string Title
        {
            get => this.title;
            set
            {
                if (string.Equals(title, value))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string BarerToken
        {
            get => this.barerToken;
            set
            {
                if (string.Equals(barerToken, value))
                {
                    return;
                }

                barerToken = value;
                OnPropertyChanged(nameof(BarerToken));
            }
        }

        public bool IsLoadedFromViewModel
        {
            get => this.isLoadedFromViewModel;
            set
            {
                if (isLoadedFromViewModel == value)
                {
                    return;
                }

                isLoadedFromViewModel = value;
                OnPropertyChanged(nameof(IsLoadedFromViewModel));
            }
        }

        public System.Action<string> LoadFromViewModel;

        public ICommand OpenOnDevice => new Command(obj =>
        {
            // Does nothing until a URL has been loaded.
            if (string.IsNullOrEmpty(lastLoadedUrl))
            {
                return;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Launcher.TryOpenAsync(new System.Uri(lastLoadedUrl));
            });
        });

        public void LoadFromMetadata(object data)
        {
            if (data is JObject obj)
            {
                var adduserdataToken = obj.GetValue("adduserdata");
                var addUserData = false;
                if (adduserdataToken != null)
                {
                    // Only the exact string "1" enables user data; any other value, or a missing
                    // key, leaves it false.
                    addUserData = adduserdataToken.ToString() == "1";
                }

                var url = UriHelper.UrlWithApiKey(obj.GetValue("url").ToString(), addUserData);

                this.IsLoadedFromViewModel = true;
                // LastLoadedUrl is assigned before Url, so OpenOnDevice already has the address
                // when the Url change notification reaches the view.
                this.LastLoadedUrl = url;
                this.Url = url;
                return;
            }

            // Any other data type, including null, is ignored.
            if (!(data is List<ModuleMetadata> metadata))
            {
                return;
            }

            // When several entries share a Type, the first one is used; a missing adduserdata
            // entry gives false below.
            var addUserToken = metadata?.FirstOrDefault(d => d.Type == "adduserdata");
            var urlToken = metadata?.FirstOrDefault(d => d.Type == "url");
            if (urlToken == null)
            {
                return;
            }

            var urlString = urlToken.Value?.ToString();

            // The flag is true only when the entry's Value equals "1"; a missing entry or a null
            // Value falls back to false through ??.
            var resolvedUrl = UriHelper.UrlWithApiKey(urlString, addUserToken?.Value?.Equals("1") ?? false);
            this.IsLoadedFromViewModel = true;
            this.LastLoadedUrl = resolvedUrl;
            this.Url = resolvedUrl;
        }
    }
}
