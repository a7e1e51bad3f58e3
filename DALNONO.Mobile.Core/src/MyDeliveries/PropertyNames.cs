/*
 * String constants, each equal to its own name, kept for raising PropertyChanged from the delivery
 * models. A binding reacts only when the raised name matches the bound property's name exactly, so
 * a constant must be edited together with any rename of its property. Being const, each value is
 * copied into the compiled code of its callers, so callers in other assemblies must be rebuilt
 * after a change.
 */
namespace DALNONO.Mobile.Core.MyDeliveries
{
    /// <summary>
    /// Property names raised by the delivery models.
    /// </summary>
    public static class PropertyNames
    {
        /// <summary>
        /// Properties that share a name, such as Id, Name or Status, share one constant across
        /// every delivery model.
        /// </summary>
        public const string Id = "Id";
        public const string Name = "Name";
        public const string Consignments = "Consignments";
        public const string TotalCount = "TotalCount";
        public const string Items = "Items";
        public const string Description = "Description";
        public const string ReferenceId = "ReferenceId";
        public const string RequiredPin = "RequiredPin";
        public const string EnablePinCodes = "EnablePinCodes";
        public const string Notifications = "Notifications";
        public const string IsArrived = "IsArrived";
        public const string IsReminder = "IsReminder";
        public const string Type = "Type";
        public const string Archived = "Archived";
        public const string Status = "Status";
        public const string EventDateString = "EventDateString";
        public const string EventDate = "EventDate";
        public const string ServiceUser = "ServiceUser";
        public const string IsExpandedAndIsPackage = "IsExpandedAndIsPackage";
        public const string IsExpanded = "IsExpanded";
        public const string Title = "Title";
        public const string Consignment = "Consignment";
        public const string ServiceUsers = "ServiceUsers";
        public const string NotifyByApp = "NotifyByApp";
        public const string NotifyByEmail = "NotifyByEmail";
        public const string FirstName = "FirstName";
        public const string LastName = "LastName";
        public const string PhoneNumber = "PhoneNumber";
        public const string Email = "Email";
    }
}
