namespace DALNONO.Mobile.ViewModels.Weorder
{
    /// <summary>
    /// Names of the bound properties of the Weorder view model.
    /// </summary>
    public static class PropertyName
    {
        public const string UiObjectList = nameof(UiObjectList);
        public const string HeaderTextUI = nameof(HeaderTextUI);
        public const string SecondTextUI = nameof(SecondTextUI);
        public const string ImageNameUI = nameof(ImageNameUI);
    }
}
