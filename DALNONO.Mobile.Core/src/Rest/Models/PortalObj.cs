using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// Mapping model that represents the portal object (http://{environment}/rest/portals/{name}).
    /// If underlying property values are changed (due to use of Fody NuGet [/nuget/packages/PropertyChanged.Fody])
    /// it will automatically raise the INotifyPropertiesChange for corresponding property.
    /// 
    /// This solves Android ListView refresh issue. Background thread might change property and by raising event
    /// Xamarin.Forms can push changes to the user interface accordingly.
    /// </summary>
    public class PortalObj : IBrandingColors, INotifyPropertyChanged
    {

        // Backing fields
        private string primaryColor ;
        private string secondaryColorFirst ;
        private string secondaryColorSecond ;
        private string name ;
        private string code ;
        private string locationLongitude ;
        private string locationLatitude ;
        private string logoImageUrl ;
        private string backgroundImageUrl ;
        private IList<PortalObjModulesItem> modules ;

        [JsonProperty(PropertyName = "primaryColor")]
        public string PrimaryColor
        {
            get => primaryColor;
            set
            {
                if (string.Equals(primaryColor, value, System.StringComparison.Ordinal)) return;
                primaryColor = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PrimaryColor);
            }

        }

        [JsonProperty(PropertyName = "secondaryColorFirst")]
        public string SecondaryColorFirst
        {
            get => secondaryColorFirst;
            set
            {
                if (string.Equals(secondaryColorFirst, value, System.StringComparison.Ordinal)) return;
                secondaryColorFirst = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.SecondaryColorFirst);
            }

        }

        [JsonProperty(PropertyName = "secondaryColorSecond")]
        public string SecondaryColorSecond
        {
            get => secondaryColorSecond;
            set
            {
                if (string.Equals(secondaryColorSecond, value, System.StringComparison.Ordinal)) return;
                secondaryColorSecond = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.SecondaryColorSecond);
            }

        }

        public PortalObj()
        {
        }
        public PortalObj(string name = default, string code = default, string locationLongitude = default, string locationLatitude = default, string logoImageUrl = default, string backgroundImageUrl = default, IList<PortalObjModulesItem> modules = default)
        {
            this.Name = name;
            this.Code = code;
            this.LocationLongitude = locationLongitude;
            this.LocationLatitude = locationLatitude;
            this.LogoImageUrl = logoImageUrl;
            this.BackgroundImageUrl = backgroundImageUrl;
            this.Modules = modules;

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

        [JsonProperty(PropertyName = "code")]
        public string Code
        {
            get => code;
            set
            {
                if (string.Equals(code, value, System.StringComparison.Ordinal)) return;
                code = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Code);
            }

        }

        /// <summary>
        /// Get or set the portal location longitude
        /// </summary>
        [JsonProperty(PropertyName = "locationLongitude")]
        public string LocationLongitude
        {
            get => locationLongitude;
            set
            {
                if (string.Equals(locationLongitude, value, System.StringComparison.Ordinal)) return;
                locationLongitude = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.LocationLongitude);
            }

        }

        /// <summary>
        /// Get or set the portal location latitude
        /// </summary>
        [JsonProperty(PropertyName = "locationLatitude")]
        public string LocationLatitude
        {
            get => locationLatitude;
            set
            {
                if (string.Equals(locationLatitude, value, System.StringComparison.Ordinal)) return;
                locationLatitude = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.LocationLatitude);

            }
        }

        [JsonProperty(PropertyName = "logoImageUrl")]
        public string LogoImageUrl
        {
            get => logoImageUrl;
            set
            {
                if (string.Equals(logoImageUrl, value, System.StringComparison.Ordinal)) return;
                logoImageUrl = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.LogoImageUrl);
            }

        }

        [JsonProperty(PropertyName = "backgroundImageUrl")]
        public string BackgroundImageUrl
        {
            get => backgroundImageUrl;
            set
            {
                if (string.Equals(backgroundImageUrl, value, System.StringComparison.Ordinal)) return;
                backgroundImageUrl = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.BackgroundImageUrl);
            }

        }

        [JsonProperty(PropertyName = "modules")]
        public IList<PortalObjModulesItem> Modules
        {
            get => modules;
            set
            {
                if (Equals(Modules, value)) return;
                modules = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Modules);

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
