using System;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// Mapping model that represents a portal object item which is located @http://{environment}/rest/portals/{name}.
    /// If underlying property values are changed (due to use of Fody NuGet [/nuget/packages/PropertyChanged.Fody])
    /// it will automatically raise the INotifyPropertiesChange for corresponding property.
    /// 
    /// This solves Android ListView refresh issue. Background thread might change property and by raising event
    /// Xamarin.Forms can push changes to the user interface accordingly.
    /// </summary>
    public class PortalObjModulesItem : IModuleType, INotifyPropertyChanged
    {
        private Type pageType;
        private Type widgetType;
        private object instance;

        /// <summary>
        /// Get or set which <see cref="ContentPage"/> type to instantiate when clicking the icon in navigation menu
        /// </summary>
        public Type PageType
        {
            get => pageType;
            set
            {
                if (pageType == value) return;
                pageType = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PageType);
            }
        }

        /// <summary>
        /// Get or set which <see cref="View"/> type to instantiate when showing this widget on the dashboard
        /// </summary>
        public Type WidgetType
        {
            get => widgetType;
            set
            {
                if (widgetType == value) return;
                widgetType = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.WidgetType);
            }
        }

        /// <summary>
        /// Get or set the cached <see cref="PageType"/> or <see cref="WidgetType"/> instance
        /// </summary>
        public object Instance
        {
            get => instance;
            set
            {
                if (Equals(instance, value)) return;
                instance = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Instance);
            }
        }

        /// <summary>
        /// Set the cached <see cref="PageType"/> or <see cref="WidgetType"/> instance
        /// </summary>
        /// <param name="data"></param>
        public void SetInstance(object data)
        {
            Instance = data;
        }

        private string ConvertToUnicode(string hexString)
        {
            int NumberChars = hexString.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }

            return Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length);
        }

        public object GetMetadata()
        {
            return Metadata;
        }

        private string _icon;
        public string Icon
        {
            get
            {
                if (Metadata is JObject jobject)
                {
                    if (jobject.TryGetValue("icon", out var iconData))
                    {
                        var icon = iconData.ToString();
                        if (!string.IsNullOrEmpty(icon))
                        {
                            _icon = ConvertToUnicode(icon).ToString();
                        }
                    }
                }
                if (string.IsNullOrEmpty(_icon))
                {
                    switch (Type)
                    {
                        case "settings":
                            _icon = "\uE9BA";
                            break;
                        case "deliveries":
                            _icon = "\uE9A4";
                            break;
                        case "pronestor":
                            _icon = "\uE960";
                            break;
                        case "fault-report":
                            _icon = "\uE9B2";
                            break;
                        case "kista-foodbycoor":
                        case "foodbycoor":
                            _icon = "\uE97E";
                            break;
                        case "news":
                            _icon = "\uE990";
                            break;
                        case "contacts":
                            _icon = "\uE907";
                            break;
                        case "calvalin-kista-bikeservice":
                        case "bike-service":
                            _icon = "\uE9B6";
                            break;
                        case "calvalin-kista-faq":
                        case "faq":
                            _icon = "\uE956";
                            break;
                        case "calvalin-kista-map":
                        case "map":
                            _icon = "\uE984";
                            break;
                        case "calvalin-kista-parking":
                        case "parking":
                            _icon = "\uE903";
                            break;
                        case "pac-smartassistant":
                            _icon = "\uE92C";
                            break;
                        case "myteam":
                            _icon = "\uE913";
                            break;
                        default:
                            _icon = "\uE926";
                            break;
                    }
                }
                return _icon;
            }
            set
            {
                if (string.Equals(_icon, value, System.StringComparison.Ordinal)) return;
                if (!string.IsNullOrEmpty(value))
                {
                    _icon = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Icon);
                }
            }
        }

        private ICommand action;
        [JsonIgnore]
        public ICommand Action
        {
            get => action;
            set
            {
                if (Equals(action, value)) return;
                action = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Action);
            }
        }

        private Func<Task<int>> getBadgeNumber;
        [JsonIgnore]
        public Func<Task<int>> GetBadgeNumber
        {
            get => getBadgeNumber;
            set
            {
                if (Equals(GetBadgeNumber, value)) return;
                getBadgeNumber = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.GetBadgeNumber);
            }
        }

        private bool hasBadge;
        public bool HasBadge
        {
            get => hasBadge;
            set
            {
                if (hasBadge == value) return;
                hasBadge = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.HasBadge);
            }
        }

        public PortalObjModulesItem()
        {
        }

        public PortalObjModulesItem(string type = default, string name = default, bool? showInPrimaryNavigation = default, bool? showInSecondaryNavigation = default, bool? showAsWidget = default, object metadata = default)
        {
            this.Type = type;
            this.Name = name;
            this.ShowInPrimaryNavigation = showInPrimaryNavigation;
            this.ShowInSecondaryNavigation = showInSecondaryNavigation;
            this.ShowAsWidget = showAsWidget;
            this.Metadata = metadata;
        }

        // Backing fields
        private string type;
        private string name;
        private bool? showInPrimaryNavigation;
        private bool? showInSecondaryNavigation;
        private bool? showAsWidget;
        private object metadata;

        [JsonProperty(PropertyName = "type")]
        public string Type
        {
            get => type;
            set
            {
                if (string.Equals(type, value, System.StringComparison.Ordinal)) return;
                type = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Icon);
                OnPropertyChanged(PropertyChangedEventArgsCache.Type);
            }

        }

        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, System.StringComparison.Ordinal)) return;
                name = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Name);
            }

        }

        [JsonProperty(PropertyName = "showInPrimaryNavigation")]
        public bool? ShowInPrimaryNavigation
        {
            get => showInPrimaryNavigation;
            set
            {
                if (Equals(ShowInPrimaryNavigation, value)) return;
                showInPrimaryNavigation = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ShowInPrimaryNavigation);
            }

        }

        [JsonProperty(PropertyName = "showInSecondaryNavigation")]
        public bool? ShowInSecondaryNavigation
        {
            get => showInSecondaryNavigation;
            set
            {
                if (Equals(ShowInSecondaryNavigation, value)) return;
                showInSecondaryNavigation = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ShowInSecondaryNavigation);
            }

        }

        [JsonProperty(PropertyName = "showAsWidget")]
        public bool? ShowAsWidget
        {
            get => showAsWidget;
            set
            {
                if (Equals(ShowAsWidget, value)) return;
                showAsWidget = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ShowAsWidget);
            }

        }

        [JsonProperty(PropertyName = "metadata")]
        public object Metadata
        {
            get => metadata;
            set
            {
                if (Equals(metadata, value)) return;
                metadata = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Icon);
                OnPropertyChanged(PropertyChangedEventArgsCache.Metadata);
            }

        }


        public event PropertyChangedEventHandler PropertyChanged;
        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "3.4.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            this.PropertyChanged?.Invoke(this, eventArgs);
        }

    }
}
