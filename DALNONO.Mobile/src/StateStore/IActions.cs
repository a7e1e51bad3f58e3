/*
 * Declares the operations that load or change app state: user settings, notifications, social
 * updates with likes and comments, file uploads, deliveries, portal data, substitutes and dashed
 * users. Members returning Task can be awaited; void members give the caller no completion signal
 * except through a callback argument where one is given.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALNONO.Mobile.Core;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.ViewModels.Settings;
using DALNONO.Mobile.Core.Social.Models;

using TinyXamarinFirebase.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile.StateStore
{
    public interface IActions
    {
        /// <summary>
        /// The argument defaults to null, so the method may be called with no arguments at all.
        /// </summary>
        Task GetOrSetUserSettingsAction(UserSettings userSettings = null);
        Task<List<IdStoreUser>> MergeDashed(List<IdStoreUser> users);
        Task<bool> ArchiveAllNotification(List<NotificationBase> items);

        Task<string> PostUpdate(Update update, Dictionary<string, bool> shareTo);
        Task<bool> ArchiveNotification(long id, bool updateNotifications);
        Task<bool> UpdateNotificationSettings(NotificationSetting notificationSetting, string propertyName);
        Task<List<string>> FetchRecipientsForUpdates(string id);

        /// <summary>
        /// Completion is reported through onCompletion with a FirebaseFileResult rather than a
        /// returned Task.
        /// </summary>
        void UploadUserFile(string filePath, string uploadUrlPath, bool isVideo, Action<FirebaseFileResult> onCompletion);

        void SignOut();
        void UpdateDeliveries();
        /// <summary>
        /// The loaded callback takes no arguments and stands in for a Task to signal when loading
        /// for the portal code is done.
        /// </summary>
        void StartLoading(string portalCode, Action loaded);
        void EditUpdate(UpdateBase currentUpdate);
        void FetchComments(Update update);
        void FetchFirebaseUser(string id);
        /// <summary>
        /// Likes arrive through onChange as a string-to-bool dictionary rather than as a return
        /// value.
        /// </summary>
        void FetchLikesForUpdates(string id, Action<Dictionary<string, bool>> onChange);
        Task FetchPortalData(string portalCode);
        Update FetchUpdate(string id);
        string GetUserCountry();
        void LikeUpdate(string id, bool status);
        void MarkUpdateAsSeen(string id);
     
        void RegisterPushToken(string deviceToken);
        void RemoveComment(string updateId, string commentId);
        Task SetSubstitute(long contractId, SubstituteUser substitute);
        void UpdateNewsItems();
        Task RemoveSubstitute(long contractId);
        void StoreShareToFilter(int shareTo, List<string> disabledUserList);
        Task AddDashedUser(string userId);
        void RemoveDashedUser(string idStoreId);		
        void CreateComment(string updateId, string text);
    }
}
