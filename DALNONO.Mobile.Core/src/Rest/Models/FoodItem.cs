using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// Represents a single food item which can have multiple languages.
    /// By default multiple languages is disabled where only primary menu language is applied upon calls to Food).
    /// If underlying property values are changed (due to use of Fody NuGet [/nuget/packages/PropertyChanged.Fody])
    /// it will automatically raise the INotifyPropertiesChange for corresponding property.
    /// 
    /// This solves Android ListView refresh issue. Background thread might change property and by raising event
    /// Xamarin.Forms can push changes to the user interface accordingly.
    /// </summary>
    public class FoodItem : INotifyPropertyChanged
    {
        // Backing fields
        private bool hasMultipleItems;
        private string foodSecond;
        private string food;
        private IDictionary<string, string> languages;
        private int dayNumber;

        /// <summary>
        /// Get or set a flag indicating if there are multiple languages available.
        /// If true, OnNewFoodMenu event must be raised to update visual presentation with new food items
        /// </summary>
        public bool HasMultipleItems
        {
            get => hasMultipleItems;
            set
            {
                if (hasMultipleItems == value) return;
                hasMultipleItems = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.HasMultipleItems);
            }

        }

        /// <summary>
        /// Get or set food for the second dish in the lunch menu
        /// </summary>
        public string FoodSecond
        {
            get => foodSecond;
            set
            {
                if (string.Equals(foodSecond, value, System.StringComparison.Ordinal)) return;
                foodSecond = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.FoodSecond);
            }

        }

        /// <summary>
        /// Sets active language and change Food property accordingly
        /// </summary>
        /// <param name="lang">A valid lang entry for valid food item name.</param>
        public void SetActiveLanguage(string lang)
        {
            string iso639_2T = LanguageTransform.GetValue(lang);
            if (Languages != null && Languages.ContainsKey(iso639_2T))
            {
                Food = Languages[iso639_2T];
            }
        }

        public void PopulateLanguages(ref List<string> langs)
        {
            if (Languages != null)
            {
                foreach (string iso639_2T in Languages.Keys)
                {
                    string lang = LanguageTransform.GetName(iso639_2T);
                    if (!langs.Contains(lang))
                        langs.Add(lang);
                }
            }
        }

        public FoodItem()
        {
        }
        public FoodItem(string food = default, IDictionary<string, string> languages = default, int dayNumber = default)
        {
            this.Food = food;
            this.Languages = languages;
            this.DayNumber = dayNumber;
        }

        [JsonProperty(PropertyName = "Food")]
        public string Food
        {
            get => food;
            set
            {
                if (string.Equals(food, value, System.StringComparison.Ordinal)) return;
                food = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Food);
            }

        }

        [JsonProperty(PropertyName = "Languages")]
        public IDictionary<string, string> Languages
        {
            get => languages;
            set
            {
                if (Equals(Languages, value)) return;
                languages = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Languages);

            }
        }

        [JsonProperty(PropertyName = "DayNumber")]
        public int DayNumber
        {
            get => dayNumber;
            set
            {
                if (dayNumber == value) return;
                dayNumber = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.DayNumber);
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
