/*
 * Acts as the app's command layer: it calls Firebase, delivery, user and settings services and
 * writes what they return into the shared AppState. Loading begins in FetchPortalData, which
 * resets widget state, reads the site configuration and builds the navigation module lists. If the
 * portal has an "updates" module and an access token exists, it signs in to Firebase; the sign-in
 * callback subscribes to the user record and the user's update references, and those feed the
 * "update" widgets and the username cache. Deliveries and news then load on background tasks. The
 * social actions (comments, likes, dashed team members, posts) read the signed-in user from
 * AppState, so they expect FirebaseUser and FirebaseUserId to be set first.
 */
using DALNONO.Mobile.Core.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Core;
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Core.Social;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.ViewModels.Settings;
using DALNONO.Mobile.Views.Controls;
using DALNONO.Mobile.Views.MyDeliveries;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using TinyXamarinFirebase.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using User = DALNONO.Mobile.Core.Social.Models.User;

namespace DALNONO.Mobile.StateStore
{
    public class Actions : IActions
    {
        /// <summary>
        /// State that every action reads and writes; the constructor also subscribes to its
        /// FirebaseUser through the store.
        /// </summary>
        private readonly AppState appState;
        private readonly DeliveryService deliveryService;
        private readonly FirebaseHelper firebaseHelper;
        private readonly UserService userService;
        private UpdatesClient updatesClient;
        private SiteConfigurationService moduleService;
        private readonly UserSettingsService userSettingsService;

        /// <summary>
        /// Filled by the store subscription from the signed-in user's IdStoreObjectId; PostUpdate
        /// uses it as the key into the UserNames cache.
        /// </summary>
        private string userId { get; set; }
        private string userCountry { get; set; }
        private string userName { get; set; }

        /// <summary>
        /// Requires a signed-in FirebaseUser, since its IdStoreObjectId is read without a null
        /// check. The comment records both the ID-store object id (UserId) and the Firebase uid
        /// (AuthorId), and stamps Created with ToMs, while PostUpdate uses ToTs.
        /// </summary>
        public void CreateComment(string updateId, string text)
        {
            firebaseHelper.CreateComment(updateId, new Core.Social.Models.Comment
            {
                UserId = appState.FirebaseUser.IdStoreObjectId,
                AuthorId = appState.FirebaseUserId,
                Created = DateTime.Now.ToMs(),
                Text = text
            });
        }

        public void RemoveComment(string updateId, string commentId)
        {
            firebaseHelper.RemoveComment(updateId, commentId);
        }

        /// <summary>
        /// Keyed by FirebaseUser.Id, whereas seen and like marks use IdStoreObjectId; does nothing
        /// when no user is loaded or its Id is empty. FetchUpdate calls it when an update no longer
        /// exists.
        /// </summary>
        internal void MarkUpdateAsDeleted(string id)
        {
            if (appState.FirebaseUser != null && !string.IsNullOrEmpty(appState.FirebaseUser.Id))
            {
                firebaseHelper.MarkUpdateAsDeleted(id, appState.FirebaseUser.Id);
            }
        }

        /// <summary>
        /// Widget wrappers keyed by update id, mirroring the newest 60 non-deleted update
        /// references. The user-updates callback diffs against it, so AppState's "update" widgets
        /// are republished only when the set changes; FetchPortalData replaces it with an empty
        /// dictionary.
        /// </summary>
        private Dictionary<string, TempUpdateWidget> _widgets = new Dictionary<string, TempUpdateWidget>();

        public Actions(AppState state, SiteConfigurationService moduleService, DeliveryService deliveryService,
            FirebaseHelper firebaseHelper, UserService userService, Store store, UserSettingsService userSettingsService, UpdatesClient updatesClient)
        {
            appState = state;
            // The selector picks FirebaseUser. The handler caches id and country when a user is
            // present; when the user becomes null (sign-out), the cached values are left
            // unchanged.
            store.Subscribe(newstate =>
            {
                return newstate.FirebaseUser;
            }, (user) =>
            {
                if (user != null)
                {
                    userId = user?.IdStoreObjectId;
                    userCountry = user?.Country;
                }
            });
            this.updatesClient = updatesClient;
            this.moduleService = moduleService;
            this.deliveryService = deliveryService;
            this.firebaseHelper = firebaseHelper;
            this.userService = userService;
            this.userSettingsService = userSettingsService;
            // Firebase fetch errors are wrapped in an Exception built from their string form and
            // logged silently, with no user-visible dialog.
            firebaseHelper.SetErrorHandler(error =>
            {
                ExceptionHelper.HandleSilent(new Exception(error.ToString()), "Error in firebase datafetching");
            });
            userService.OnError = error =>
            {
                ExceptionHelper.HandleSilent(error, "Userservice fail");
            };
            // Hands the Forms main-thread dispatcher to the Firebase helper library.
            FirebaseXamarinHelper.RunOnUIThread = Device.BeginInvokeOnMainThread;
        }

        internal void DeleteUpdate(string updateId)
        {
            firebaseHelper.DeleteUpdate(updateId);
        }

        public void EditUpdate(UpdateBase currentUpdate)
        {
            firebaseHelper.EditUpdate(currentUpdate);
        }

        /// <summary>
        /// Null-safe; returns null when no state or no Firebase user is loaded.
        /// </summary>
        public string GetUserCountry()
        {
            return appState?.FirebaseUser?.Country;
        }

        /// <summary>
        /// Returns a copy of the input plus one fetched IdStoreUser per dashed member, each flagged
        /// IsDashed. Members are fetched one at a time, and any the user service returns as null
        /// are skipped. The input list is not checked for matches, so someone already in it and
        /// also dashed appears twice.
        /// </summary>
        public async Task<List<IdStoreUser>> MergeDashed(List<IdStoreUser> users)
        {
            List<IdStoreUser> ret = new List<IdStoreUser>(users);
            if (appState.FirebaseUser?.DashedTeamMembers != null)
            {
                foreach (var item in appState.FirebaseUser.DashedTeamMembers)
                {
                    IdStoreUser user = await userService.GetUser(item.Value.IdStoreId);
                    if(user != null)
                    {
                        user.IsDashed = true;
                        ret.Add(user);
                    }
                }
            }
            return ret;
        }

        public void RemoveDashedUser(string idStoreId)
        {
            // FirstOrDefault on a dictionary yields a default KeyValuePair whose Key is null when
            // nothing matches, so the null check below is how "not found" is detected.
            var kvp = appState.FirebaseUser.DashedTeamMembers.FirstOrDefault(d => d.Value.IdStoreId.Equals(idStoreId));
            if (kvp.Key != null)
            {
                firebaseHelper.RemoveDashedUser(appState.FirebaseUserId, kvp.Key);
            }
        }

        /// <summary>
        /// Does nothing when the user service returns no user. For a user who has logged in, the
        /// record's Id is the Firebase uid; otherwise it is the ID-store id and NotActive is true.
        /// For example, HasLoggedIn false with IdStoreId "s1" gives Id "s1" and NotActive true.
        /// </summary>
        public async Task AddDashedUser(string userId)
        {
            var user = await userService.GetUser(userId);
            if (user != null)
            {
                DashedUser dashedUser = new DashedUser()
                {
                    IdStoreObjectId = userId,
                    Name = user.Name,
                    Title = user.Title,
                    NotActive = !user.HasLoggedIn,
                    UserId = user.FirebaseUserId,
                    Id = user.HasLoggedIn?user.FirebaseUserId:user.IdStoreId
                };
                firebaseHelper.AddDashedUser(appState.FirebaseUserId, dashedUser);
            }
        }

        /// <summary>
        /// Clears both user fields after the Firebase sign-out. Because the constructor's
        /// subscription ignores a null user, userId and userCountry keep their last values.
        /// </summary>
        public void SignOut()
        {
            firebaseHelper.SignOut();
            appState.FirebaseUser = null;
            appState.FirebaseUserId = null;
        }

        /// <summary>
        /// Requires a signed-in FirebaseUser. AuthorName is set only when GetUserNames has already
        /// filled the cache and it holds this user, e.g. "Ann" and "Lee" give "Ann Lee"; otherwise
        /// the update keeps whatever AuthorName it came with.
        /// </summary>
        public async Task<string> PostUpdate(Update update, Dictionary<string, bool> shareTo)
        {
            update.UserId = appState.FirebaseUser.IdStoreObjectId;
            update.FirebaseUserId = appState.FirebaseUserId;
            update.Created = DateTime.Now.ToTs();
            if (!string.IsNullOrEmpty(userId))
            {
                // The author name is filled only when the loaded username cache holds the user.
                if (appState.UserNames.TryGetValue(userId, out UserName user))
                {
                    update.AuthorName = user.FirstName + " " + user.LastName;
                }
            }
            return await updatesClient.SendUpdate(update, shareTo);
        }

        /// <summary>
        /// Builds the storage path as user/{uid}/image or video/{path}. For uid "abc", isVideo
        /// false and "/pics/a.jpg", it gives "user/abc/image/pics/a.jpg"; TrimStart removes every
        /// leading slash so no double slash appears.
        /// </summary>
        public void UploadUserFile(string filePath, string uploadUrlPath, bool isVideo, Action<FirebaseFileResult> onCompletion)
        {
            firebaseHelper.UploadFile(filePath, $"user/{appState.FirebaseUserId}/{(isVideo ? "video" : "image")}/{uploadUrlPath.TrimStart('/')}", onCompletion);
        }

        /// <summary>
        /// Fetches the user list only when the cache is empty, so a filled cache is never refreshed
        /// here. The check-then-assign is not guarded, so two overlapping calls can both fetch.
        /// </summary>
        private async Task GetUserNames()
        {
            if (appState.UserNames.Count == 0)
            {
                appState.UserNames = await userService.GetUserList();
            }
        }

        /// <summary>
        /// No-op without a user or IdStoreObjectId; the seen mark is keyed by IdStoreObjectId.
        /// </summary>
        public void MarkUpdateAsSeen(string id)
        {
            if (appState.FirebaseUser != null && !string.IsNullOrEmpty(appState.FirebaseUser.IdStoreObjectId))
            {
                firebaseHelper.MarkUpdateAsSeen(id, appState.FirebaseUser.IdStoreObjectId);
            }
        }

        /// <summary>
        /// Writes the like to Firebase, then mirrors it into the local LikedUpdates so
        /// FetchUpdate's ILikeThis checks see it at once. List.Add does not dedupe, and List.Remove
        /// drops only the first match.
        /// </summary>
        public void LikeUpdate(string id, bool status)
        {
            if (appState.FirebaseUser != null && !string.IsNullOrEmpty(appState.FirebaseUser.IdStoreObjectId))
            {
                firebaseHelper.SetUpdateLikeStatus(id, status, appState.FirebaseUserId, appState.FirebaseUser.IdStoreObjectId);
                if (status)
                {
                    appState.LikedUpdates.Add(id);
                }
                else
                {
                    appState.LikedUpdates.Remove(id);
                }
            }
        }
        /// <summary>
        /// Handles from the last UpdateFirebaseUser call; they are null until the first call and
        /// are passed to StopUserSubscription before new listeners start.
        /// </summary>
        private string userSubscriptionId;
        private object userListener;
        private object userUpdateListener;
        /// <summary>
        /// Runs from the Firebase sign-in callback. It replaces the subscriptions to the user
        /// record and to the user's update references with ones for firebaseUserId.
        /// </summary>
        private void UpdateFirebaseUser(string firebaseUserId)
        {
            // Stops the previous user and update listeners first, so a repeat sign-in or portal
            // switch does not leave two sets of callbacks writing into AppState.
            firebaseHelper.StopUserSubscription(userSubscriptionId, userListener, userUpdateListener);
            userSubscriptionId = firebaseUserId;
            TimerHandler tUser = TimerHandler.StartTimer("Fetch firebase user");
            userListener = firebaseHelper.GetUserAsync(firebaseUserId, (user) =>
            {
                tUser.Stop();
                appState.FirebaseUser = user;
                // The liked list is synced 2.5 seconds later on a delayed continuation, not inside
                // the listener callback.
                Task.Delay(2500).ContinueWith(arg =>
                {
                    if (user.LikedUpdates != null)
                    {
                        List<string> userLikedUpdates = user.LikedUpdates.Select(d => d.Key).ToList();
                        // Only the counts are compared. Local 3 and remote 4 triggers SetLikes,
                        // but swapping one like for another at the same count leaves the ILikeThis
                        // flags untouched, although LikedUpdates is still replaced below.
                        if (userLikedUpdates.Count() != appState.LikedUpdates.Count())
                        {
                            SetLikes(userLikedUpdates);
                        }
                        appState.LikedUpdates = userLikedUpdates;
                    }
                    else
                    {
                        appState.LikedUpdates = new List<string>();
                    }

                });

            });
            TimerHandler tUpdates = TimerHandler.StartTimer("Fetch update references");
            userUpdateListener = firebaseHelper.GetUserUpdates(firebaseUserId, updatesData =>
            {
                tUpdates.Stop();
                // With no update data the widgets are left as they are and the name cache is still
                // loaded in the background.
                if (updatesData == null)
                {
                    // An empty feed still needs the names (recipients, add to team).
                    Task.Run(GetUserNames);
                    return;
                }
                // Drops deleted references, sorts newest first and keeps at most 60.
                IEnumerable<UpdateReference> updates = updatesData.Values.Where(d => !d.Deleted)
                    .OrderByDescending(d => d.Created)
                    .ToList().Take(60);


                bool updateWidgets = false;
                // Adds a wrapper for each reference not yet tracked. For example, tracked {A,B,C}
                // and newest {B,C,D} adds D here, and the next loop removes A.
                foreach (var item in updates.Where(d => !_widgets.ContainsKey(d.Id)))
                {
                    _widgets.Add(item.Id, new TempUpdateWidget(item));
                    updateWidgets = true;
                }
                // ToList copies the keys to remove first, because removing from the dictionary
                // while enumerating its Keys would throw.
                foreach (var item in _widgets.Keys.Where(d => !updates.Any(e => d.Equals(e.Id))).ToList())
                {
                    _widgets.Remove(item);
                    updateWidgets = true;
                }
                // Republishes the "update" widgets only when something was added or removed, then
                // flushes the cache storage 500 ms later off the calling thread.
                if (updateWidgets)
                {
                    appState.UpdateWidgets("update", _widgets.Values);
                    RunOffUiThread(Bootstrapper.CacheStorage.Flush, 500);
                }
                tUpdates.Stop();
                // Runs on every update-reference notification. GetUserNames fetches only while the
                // cache is empty, but the cache is flushed each time.
                Task.Run(async () =>
                {
                    TimerHandler tUserNames = TimerHandler.StartTimer("Fetch usernames");
                    await GetUserNames();
                    Bootstrapper.CacheStorage.Flush();
                    tUserNames.Stop();
                });
            });
        }

        /// <summary>
        /// Sets ILikeThis on every cached update from the remote liked ids; updates not yet in
        /// AppState.Updates pick up the flag in FetchUpdate.
        /// </summary>
        private void SetLikes(List<string> userLikedUpdates)
        {
            if (appState.Updates.Any())
            {
                foreach (var update in appState.Updates.Values)
                {
                    update.ILikeThis = userLikedUpdates.Contains(update.Id);
                }
            }
        }

        public void StoreShareToFilter(int shareTo, List<string> disabledUserList)
        {
            firebaseHelper.StoreShareToFilter(appState.FirebaseUserId, shareTo, disabledUserList);
        }

        /// <summary>
        /// The same dictionary goes to the helper and is passed to onChange right away, so the
        /// caller always gets an immediate first callback, which may still be empty.
        /// </summary>
        public void FetchLikesForUpdates(string id, Action<Dictionary<string, bool>> onChange)
        {
            Dictionary<string, bool> likes = new Dictionary<string, bool>();
            firebaseHelper.FetchLikesForUpdates(id, likes, onChange);
            onChange.Invoke(likes);
        }

        public async Task<List<string>> FetchRecipientsForUpdates(string id)
        {
            return await firebaseHelper.GetUpdateRecipients(id);
        }

        /// <summary>
        /// Returns the cached Update, or creates a placeholder and registers it in AppState.Updates
        /// before the Firebase fetch starts. Repeat calls for the same id therefore get the same
        /// object and do not start a second fetch.
        /// </summary>
        public Update FetchUpdate(string id)
        {
            if (!appState.Updates.ContainsKey(id))
            {
                var update = new Update()
                {
                    Id = id,
                    ILikeThis = appState.LikedUpdates.Contains(id)
                };
                appState.Updates.Add(id, update);
                firebaseHelper.GetUpdate(id, update =>
                {
                    // A null result means the update is gone. It is marked deleted for this user
                    // and dropped from the cache; a failure in marking is logged silently and the
                    // removal still happens.
                    if (update == null)
                    {
                        if (!string.IsNullOrEmpty(id))
                        {
                            try
                            {
                                MarkUpdateAsDeleted(id);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelper.HandleSilent(ex, "Mark Update As Deleted");
                            }
                            appState.Updates.Remove(id);
                        }
                        return;
                    }
                    
                    // The comment count comes from the relation keys, or 0 when there are none.
                    update.NumberOfComments = update.CommentRelations?.Keys.Count ?? 0;
                    update.IsMine = update.UserId == appState.FirebaseUser?.IdStoreObjectId;
                    // Seen-by is fetched only when not yet known; a null list counts as 1, and a
                    // list of 3 gives 3.
                    if(update.SeenBy == 0)
                    {
                        firebaseHelper.GetSeenBy(id, seenBy =>
                        {
                            update.SeenBy = seenBy?.Count ?? 1;
                        });
                    }
                    
                    // The seen mark is sent 500 ms later on a delayed continuation.
                    RunOffUiThread(() =>
                    {
                        MarkUpdateAsSeen(id);
                    }, 500);
                    // Re-applied after loading, so the local liked list decides what is shown.
                    update.ILikeThis = appState.LikedUpdates.Contains(id);
                }, update);
                return update;
            }
            return appState.Updates[id];
        }

        /// <summary>
        /// Keeps update.Comments in step with CommentRelations. With no relations, all comments are
        /// cleared and the count is set to 0.
        /// </summary>
        private void UpdateComments(Update update)
        {
            if (update.CommentRelations == null)
            {
                update.Comments.Clear();
                update.NumberOfComments = 0;
                return;
            }
            // A relation whose ListenerReference is set is already subscribed, so repeat calls add
            // no duplicate "Loading..." placeholders or listeners.
            foreach (var cmtRef in update.CommentRelations.Where(d => d.Value.ListenerReference == null))
            {
                var comment = new Core.Social.Models.Comment()
                {
                    Text = "Loading...",
                    Id = cmtRef.Key
                };
                update.Comments.Add(comment);
                cmtRef.Value.ListenerReference = firebaseHelper.GetComment(cmtRef.Key, data =>
                {
                    if (data != null)
                    {
                        comment.IsMine = data.UserId == appState.FirebaseUser?.IdStoreObjectId;
                        comment.Id = cmtRef.Key;
                    }
                    else
                    {
                        // A comment that no longer exists loses its placeholder, and the count is
                        // recomputed from what remains.
                        update.Comments.Remove(comment);
                        update.NumberOfComments = update.Comments.Count;
                    }
                }, comment);
            }
            // Removes comments whose id is no longer a relation key; ToList allows removal while
            // iterating.
            foreach (var item in update.Comments.Where(d => !update.CommentRelations.Keys.Any(e => e == d.Id)).ToList())
            {
                update.Comments.Remove(item);
            }
        }

        /// <summary>
        /// The FetchingComments flag ensures the handler is attached at most once per Update
        /// object. From then on, every NumberOfComments change re-syncs the comments; the handler
        /// is never detached.
        /// </summary>
        public void FetchComments(Update update)
        {
            if (!update.FetchingComments)
            {
                update.FetchingComments = true;

                update.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "NumberOfComments")
                    {
                        UpdateComments(update);
                    }
                };

                UpdateComments(update);
            }
        }

        /// <summary>
        /// True while a delivery refresh runs; UpdateDeliveries skips new requests during that
        /// time.
        /// </summary>
        bool LoadingDeliveries { get; set; }

        /// <summary>
        /// Runs in the background in a fixed order: consignments, then notifications, then service
        /// users. It does nothing unless the portal has deliveries.
        /// </summary>
        public void UpdateDeliveries()
        {
            if (appState.HasDeliveries && !LoadingDeliveries)
            {
                Task.Run(async () =>
                {
                    LoadingDeliveries = true;
                    var timer = TimerHandler.StartTimer("Update deliveries");
                    await UpdateConsignments();
                    await UpdateNotifications();
                    await UpdateServiceUsers();
                    timer.Stop();
                    LoadingDeliveries = false;
                });
            }
        }

        /// <summary>
        /// The wrapped fetch runs only for email-authenticated users on portals with deliveries.
        /// Otherwise it silently does nothing. Each fetch clears the shared error first, and a
        /// failure, caught here or inside the fetch, stores it.
        /// </summary>
        private async Task UpdateIfEmailAuthenticated(Func<Task> updateFunction)
        {
            if (Settings.IsEmailAuthenticated && appState.HasDeliveries)
            {
                try
                {
                    appState.DeliveriesError = null;
                    // Update news data
                    await updateFunction.Invoke();
                }
                catch (Exception e)
                {
                    appState.DeliveriesError = e;
                }
            }
        }

        /// <summary>
        /// Works on a snapshot of the list and archives the non-archived items one at a time. It
        /// passes false so there is no refresh per item, then refreshes once at the end. Processing
        /// continues after a failure: if the second of three fails, all three are tried and the
        /// result is false. An empty list returns true and still refreshes.
        /// </summary>
        public async Task<bool> ArchiveAllNotification(List<NotificationBase> items)
        {
            bool allOk = true;
            foreach (var notification in items.ToList())
            {
                if (!notification.Archived)
                {
                    if (!await ArchiveNotification(notification.Id, false))
                    {
                        allOk = false;
                    }

                }
            }
            UpdateDeliveries();

            return allOk;
        }

        /// <summary>
        /// Sets only the Firebase user id in state; no request is made here.
        /// </summary>
        public void FetchFirebaseUser(string id)
        {
            appState.FirebaseUserId = id;
        }

        /// <summary>
        /// The delivery service takes a callback for later data and also returns data. Both paths
        /// assign Deliveries on the main thread, and missing levels yield null via the ?. chain.
        /// The inner catch records the error itself.
        /// </summary>
        private async Task UpdateConsignments()
        {
            await UpdateIfEmailAuthenticated(async () =>
            {
                try
                {
                    var deliveries = await deliveryService.GetDeliveriesAsync((updatedDeliveries) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                            appState.Deliveries = updatedDeliveries?.Consignments?.Items?.ToList());
                    });
                    if(deliveries != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        appState.Deliveries = deliveries?.Consignments?.Items?.ToList());
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.HandleSilent(ex, "Could not fetch consignments");
                    appState.DeliveriesError = ex;
                }
            });
        }

        /// <summary>
        /// The notification list is assigned on the main thread, while the "deliverynotifications"
        /// widgets are updated on the calling thread.
        /// </summary>
        private async Task UpdateNotifications()
        {
            await UpdateIfEmailAuthenticated(async () =>
            {
                try
                {
                    var notifications = await deliveryService.GetNotificationsAsync((updated) =>
                    {
                        if (updated != null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                                appState.DeliveryNotifications = updated?.Notifications?.Items?.ToList());
                            appState.UpdateWidgets("deliverynotifications", updated.Notifications.ToWidgets());
                        }
                    });
                    if (notifications != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                            appState.DeliveryNotifications = notifications?.Notifications?.Items?.ToList());
                        appState.UpdateWidgets("deliverynotifications", notifications.Notifications.ToWidgets());
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.HandleSilent(ex, "Fetch delivery notifications failed");
                    appState.DeliveriesError = ex;
                }
            });
        }

        /// <summary>
        /// Any value that is not a boxed bool, including null or the string "true", yields false.
        /// </summary>
        private bool AsBool(object data)
        {
            if (data is bool)
            {
                return (bool)data;
            }
            return false;
        }

        /// <summary>
        /// The later-update callback is empty, so only the returned result is used. It rebuilds
        /// SmartFlowNotificationSetting from the NotifyByApp and NotifyByEmail flags.
        /// </summary>
        private async Task UpdateServiceUsers()
        {
            await UpdateIfEmailAuthenticated(async () =>
            {
                try
                {
                    var serviceUsers = await deliveryService.GetServiceUsersAsync((updated) =>
                    {

                    });
                    if (serviceUsers != null)
                    {
                        appState.ServiceUsers = serviceUsers.ServiceUsers?.Items?.ToList();

                        appState.SmartFlowNotificationSetting = new NotificationSetting
                        {
                            Title = "New parcels and letters to pick-up",
                            Handler = NotificationHandlerEnum.SmartFlow,
                            Push = AsBool(serviceUsers.NotifyByApp),
                            Email = AsBool(serviceUsers.NotifyByEmail)
                        };
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.HandleSilent(ex, "Serviceuser information failed");
                    appState.DeliveriesError = ex;
                }
            });
        }

        /// <summary>
        /// Handles only the SmartFlow handler; any other returns false without a call. "Push"
        /// changes the app setting, and any other property name changes the email setting. On
        /// success, service users are reloaded so SmartFlowNotificationSetting reflects the server;
        /// on failure, the error is shown on the main thread and false is returned.
        /// </summary>
        public async Task<bool> UpdateNotificationSettings(NotificationSetting notificationSetting,
            string propertyName)
        {
            if (notificationSetting.Handler == NotificationHandlerEnum.SmartFlow)
            {
                if (propertyName == "Push")
                {
                    try
                    {
                        await deliveryService.SetNotificationsByAppAsync(
                             notificationSetting.Push);
                        await UpdateServiceUsers();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(async () => await ExceptionHelper.HandleAsync(ex, "Update push settings failed"));
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        await deliveryService.SetNotificationsByEmailAsync(
                                    notificationSetting.Email);
                        await UpdateServiceUsers();
                        return true;
                    }
                    catch (Exception ex)
                    {
                       Device.BeginInvokeOnMainThread(async () =>  await ExceptionHelper.HandleAsync(ex, "Update email settings failed"));
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Success means the returned Id equals the requested one (42 in, 42 back gives true). The
        /// optional refresh is started before that comparison and is not awaited.
        /// </summary>
        public async Task<bool> ArchiveNotification(long id, bool updateNotifications)
        {
            try
            {
                var result = await deliveryService.ArchiveNotificationAsync(id);
                if (updateNotifications)
                {
                    UpdateDeliveries();
                }
                return result.Id == id;
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await ExceptionHelper.HandleAsync(ex, "Archive notification failed"));
                return false;
            }
        }

        /// <summary>
        /// loaded runs on the background thread after FetchPortalData, including after its early
        /// return for a missing configuration. If FetchPortalData throws, loaded is not invoked.
        /// </summary>
        public void StartLoading(string portalCode, Action loaded)
        {
            Task.Run(async () =>
            {
                await FetchPortalData(portalCode);
                loaded.Invoke();
            });
        }

        public void RegisterPushToken(string deviceToken)
        {
            Task.Run(async () =>
            {
                try
                {
                    var timer = TimerHandler.StartTimer("Register push");
                    // iOS registers with "Apns" and every other platform with "Fcm", using the
                    // current portal name and access token. Failures are logged silently.
                    await new PushHubHandler(ConstDefinition.BackendUri.OriginalString).RegisterForPushAsync(
                        deviceToken, Device.RuntimePlatform == Device.iOS ? "Apns" : "Fcm",
                        Settings.CurrentPortalName, Settings.MWAccessToken);
                    timer.Stop();
                }
                catch (Exception e)
                {
                    ExceptionHelper.HandleSilent(e, "Register push token failed");
                }
            });

        }

        public async Task FetchPortalData(string portalCode)
        {
            // Resets loading flags and widget state before fetching, so nothing from a previous
            // portal remains.
            appState.IsLoadingModules = true;
            appState.SmartFlowNotificationSetting = null;
            _widgets = new Dictionary<string, TempUpdateWidget>();
            appState.ResetWidgets();
            // Update module data first so the site behaves normally even if no widget data is available.
            var siteConfig = await moduleService.GetSiteConfiguration(portalCode, updatedModules =>
            {
              
            });
            // Without a configuration or modules, the user is alerted and sent to the login page,
            // and nothing else loads.
            if (siteConfig == null || siteConfig.Modules == null)
            {
                await UserDialogs.Instance.AlertAsync("No portal configuration found, please try again later");
                Device.BeginInvokeOnMainThread(App.MainNavigator.ShowLogin);
                return;
            }

            var storeData = siteConfig.Modules;

            var faultReportModule = storeData.OfType<IModuleType>().ToList()
                .FirstOrDefault(x => x.Type.Equals("fault-report", StringComparison.InvariantCultureIgnoreCase));
            // True only when a fault-report module exists and its metadata marks it as errands.
            Settings.ServiceRequestIsErrands = faultReportModule != null && faultReportModule.ToFaultReportMetaData().isErrands;

            var weorderModule = storeData.OfType<IModuleType>().ToList()
                .FirstOrDefault(x => x.Type.Equals("weorder", StringComparison.InvariantCultureIgnoreCase));
            // Stores the weorder module's required link, or an empty string when the module or
            // link is missing.
            Settings.WeorderURL = weorderModule != null && !string.IsNullOrEmpty(weorderModule.GetRequiredLinkMetaData())? weorderModule.GetRequiredLinkMetaData(): string.Empty;

            // Requires an access token and an "updates" module; this comparison is exact-case,
            // unlike the lookups above.
            appState.HasPAC = !string.IsNullOrEmpty(Settings.MWAccessToken) && storeData.Any(d => d.Type == "updates");

            TimerHandler tParseModules = TimerHandler.StartTimer("Parse modules");
            // ParseModuleData receives a new list, so the "settings" entry it adds does not change
            // storeData. The HasDeliveries and HasNews flags below are set before LoadDeliveries
            // and UpdateNewsItems read them.
            ParseModuleData(storeData.OfType<IModuleType>().ToList(), portalCode);
            appState.HasDeliveries = storeData.Any(d => d.Type.Equals("deliveries"));
            appState.HasNews = storeData.Any(d => d.Type.Equals("news"));
            tParseModules.Stop();

            if (appState.HasPAC)
            {
                try
                {
                    TimerHandler tSignIn = TimerHandler.StartTimer("Firebase signin");
                    // The callback stores the uid, starts the user subscriptions and then
                    // registers the push token; status is not read. The catch covers only
                    // exceptions thrown while starting the sign-in, not ones raised later inside
                    // the callback.
                    firebaseHelper.SignInToFirebase(Settings.MWAccessToken, (status, firebaseUserId) =>
                    {
                        appState.FirebaseUserId = firebaseUserId;
                        tSignIn.Stop();
                        UpdateFirebaseUser(firebaseUserId);
                        FetchAndRegisterPushToken();
                    });
                }
                catch (Exception ex)
                {
                    await ExceptionHelper.HandleAsync(ex, "Could not sign in to fetch updates, please try again later");
                }
            }
            else
            {

                // Without updates, the push token is still registered.
                FetchAndRegisterPushToken();
            }

            LoadDeliveries();
            UpdateNewsItems();
        }


        /// <summary>
        /// Waits 5 seconds, then skips if Bootstrapper has no token. The flush runs right after
        /// RegisterPushToken starts its task, not after registration completes.
        /// </summary>
        private void FetchAndRegisterPushToken()
        {
            RunOffUiThread(() =>
            {
                var token = Bootstrapper.PushToken;
                if (!string.IsNullOrEmpty(token))
                {
                    RegisterPushToken(token);
                    Bootstrapper.CacheStorage.Flush();
                }
            }, 5000);
        }
        /// <summary>
        /// Delays, then runs the action as a continuation that is not awaited; exceptions from it
        /// never reach the caller.
        /// </summary>
        private void RunOffUiThread(Action action, int ms = 500)
        {
            Task.Delay(ms).ContinueWith(arg =>
            {
                action.Invoke();
            });
        }

        /// <summary>
        /// Delivery loading starts 500 ms later, and only for portals with deliveries.
        /// </summary>
        private void LoadDeliveries()
        {
            if (appState.HasDeliveries)
            {
                RunOffUiThread(UpdateDeliveries);
            }
        }

        /// <summary>
        /// Resolves NewsService on each call and publishes the fetched items as "news" widgets in
        /// the background.
        /// </summary>
        public void UpdateNewsItems()
        {
            if (appState.HasNews)
            {
                Task.Run(async () =>
                {
                    TimerHandler tNews = TimerHandler.StartTimer("Fetch news");
                    var items = await Resolver.Resolve<NewsService>().GetNewsAsync(false);
                    tNews.Stop();
                    IEnumerable<NewsWidget> widgets = items.Select(d => new NewsWidget(d));
                    appState.UpdateWidgets("news", widgets);
                    tNews.Stop();       
               
                    
                });
            }
        }

        /// <summary>
        /// Appends a module only if none of that type exists (case-insensitive), so a
        /// portal-provided "Settings" is not duplicated. showInTabBar sets ShowInPrimaryNavigation.
        /// </summary>
        private void AddItem(IList<IModuleType> modules, string type, string name, bool showInTabBar = true)
        {
            if (!modules.Any(d => d.Type.Equals(type, StringComparison.InvariantCultureIgnoreCase)))
            {
                modules.Add(new PortalObjModulesItem
                {
                    Type = type, ShowInPrimaryNavigation = showInTabBar, ShowInSecondaryNavigation = false,
                    Name = name
                });
            }
        }

        private void AddNonTabItems(IList<IModuleType> modules)
        {
            AddItem(modules, "settings", "Settings", false);
        }

        /// <summary>
        /// Service users are reloaded after the change so AppState shows the new substitute.
        /// </summary>
        public async Task SetSubstitute(long contractId, SubstituteUser substitute)
        {
            await deliveryService.SetSubstitute(contractId, substitute.Id);
            await UpdateServiceUsers();
        }

        /// <summary>
        /// Turns the portal's modules into the ModuleState that AppState exposes, and starts widget
        /// fetches for widget modules.
        /// </summary>
        private void ParseModuleData(
            IList<IModuleType> updatedData, string portalCode)
        {
            if (updatedData == null)
            {
                return;
            }

            ModuleState newModuleState = new ModuleState();

            // Adds "settings" to the list passed in, mutating the caller's list.
            AddNonTabItems(updatedData);

            List<IModuleType> list = new List<IModuleType>();
            foreach (var item in updatedData)
            {
                // Types without a ModuleMapper entry are dropped entirely.
                Type type = ModuleMapper.Get(item.Type);
                if (type != null)
                {
                    // News and updates are mapped but kept out of the navigation lists; they can
                    // still start a widget fetch below.
                    if (item.Type != "news" && item.Type != "updates")
                    {
                        list.Add(item);

                    }
                    // Widget modules are created through their parameterless constructor and start
                    // fetching at once; a failure is logged silently with the module type as
                    // context.
                    var hasWidgetModule = type.GetCustomAttribute<WidgetAttribute>() != null;
                    if (hasWidgetModule)
                    {
                        try
                        {
                            if (Activator.CreateInstance(type) is IWidgetProvider instance)
                            {
                                instance.InitiateFetch();
                            }
                        }
                        catch (Exception e)
                        {
                            ExceptionHelper.HandleSilent(e, item.Type);
                        }
                    }
                }
            }

            // Users who are not email-authenticated get no settings entry.
            if (!Settings.IsEmailAuthenticated)
            {
                list = list.Where(d => d.Type != "settings").ToList();
            }

            newModuleState.ModuleItems = list;
            // The tab bar takes the first three non-settings items in portal order;
            // ShowInPrimaryNavigation is not read here. For [deliveries, fault-report, weorder,
            // booking, settings], the tabs are the first three and the rest is [booking,
            // settings].
            newModuleState.TabbarItems = list.Where(d => d.Type != "settings").Take(Math.Min(3, list.Count)).ToList();
            newModuleState.NonTabbarItems = list.Where(d => !newModuleState.TabbarItems.Contains(d)).ToList();

            newModuleState.CurrentPortalCode = portalCode;
            // The new module state is published first, and then loading is marked as finished.
            appState.ModuleData = newModuleState;
            appState.IsLoadingModules = false;
        }

        /// <summary>
        /// Service users are reloaded after removal so AppState drops the substitute.
        /// </summary>
        public async Task RemoveSubstitute(long contractId)
        {
           await deliveryService.RemoveSubstitute(contractId);
            await UpdateServiceUsers(); 
        }

        /// <summary>
        /// Does nothing without an access token. A null argument fetches settings from the service,
        /// and a given object is stored as it is. Errors are reported to crash tracking with token
        /// expiry and timestamp properties and are not rethrown.
        /// </summary>
        public async Task GetOrSetUserSettingsAction(UserSettings userSettings = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings.MWAccessToken))
                {
                    if (userSettings == null)
                    {
                        appState.UserSettings = await userSettingsService.GetUserSettings(Settings.MWAccessToken);
                    }
                    else
                    {
                        appState.UserSettings = userSettings;
                    }
                }

            }
            catch (Exception ex)
            {
                var errorProperties = new Dictionary<string, string>
                {
                    {"MWAOAuthId", Settings.MWAOAuthId},
                    {"ex.meesage", ex.Message},
                    {"TokenValidTo", Settings.TokenValidTo.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}
                };
                Crashes.TrackError(ex, errorProperties);
                TrackingHelper.TrackExceptionEvent(ex.Message, "Set User Settings Action",true, errorProperties);

            }
            
        }
    }
}
