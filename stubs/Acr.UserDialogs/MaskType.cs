// Stands in for Acr.UserDialogs' MaskType (what dims the screen behind a loading dialog).
namespace Acr.UserDialogs
{
    /// <summary>
    /// How the screen behind a loading dialog is masked.
    /// </summary>
    public enum MaskType
    {
        Black,
        Clear,
        Gradient,
        None
    }
}
