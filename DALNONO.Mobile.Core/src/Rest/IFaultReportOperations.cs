namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// Operation group of DALNONOWeb that the app calls no operation of.
    /// </summary>
    public interface IFaultReportOperations
    {
    }
}
