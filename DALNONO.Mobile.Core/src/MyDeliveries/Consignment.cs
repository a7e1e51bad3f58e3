using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    /// <summary>
    /// The consignment a notification is about.
    /// </summary>
    [Serializable]
    public class Consignment : ConsignmentBase
    {
    }
}
