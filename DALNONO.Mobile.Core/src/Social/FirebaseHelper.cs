using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Social.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using TinyXamarinFirebase.Forms;

namespace DALNONO.Mobile.Core.Social
{
    /// <summary>
    /// The only client of the team-updates store: a JSON tree over REST (db/{path}.json), file
    /// storage and a sign-in by the MW access token. Listeners poll their path, deliver the
    /// current value and then every change, on the thread FirebaseXamarinHelper.RunOnUIThread gives.
    /// </summary>
    public class FirebaseHelper
    {
        private const string BaseUrl = "https://workplace-firebase.example/";
        private static readonly HttpClient client = new HttpClient();
        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };
        private static FirebaseHelper current;
        private readonly List<Listener> listeners = new List<Listener>();
        private Action<object> errorHandler;

        /// <summary>
        /// One client per app: a new one (the app's activity created again) stops the listeners of the one before.
        /// </summary>
        public FirebaseHelper()
        {
            current?.SignOut();
            current = this;
        }

        /// <summary>
        /// Time between two reads of a listened path.
        /// </summary>
        public static int PollInterval { get; set; } = 1000;

        private class Listener
        {
            public bool Stopped { get; set; }
        }

        public void SetErrorHandler(Action<object> handler)
        {
            errorHandler = handler;
        }

        /// <summary>
        /// Exchanges the MW token for a store user id; the callback gets the status and that id.
        /// </summary>
        public void SignInToFirebase(string mwToken, Action<object, string> onSignedIn)
        {
            Task.Run(async () =>
            {
                try
                {
                    var json = await SendAsync(HttpMethod.Post, BackendAddress.Resolve(BaseUrl + "auth/signin"), new { token = mwToken });
                    var uid = (string)JObject.Parse(json)["uid"];
                    Deliver(() => onSignedIn(!string.IsNullOrEmpty(uid), uid));
                }
                catch (Exception ex)
                {
                    errorHandler?.Invoke(ex);
                }
            });
        }

        /// <summary>
        /// Stops every listener.
        /// </summary>
        public void SignOut()
        {
            lock (listeners)
            {
                listeners.ForEach(l => l.Stopped = true);
                listeners.Clear();
            }
        }

        public object GetUserAsync(string uid, Action<User> onUser)
        {
            return Listen($"users/{uid}", token => onUser(token?.ToObject<User>(JsonSerializer.Create(jsonSettings))));
        }

        public object GetUserUpdates(string uid, Action<Dictionary<string, UpdateReference>> onUpdates)
        {
            return Listen($"users/{uid}/updates", token => onUpdates(token?.ToObject<Dictionary<string, UpdateReference>>(JsonSerializer.Create(jsonSettings))));
        }

        /// <summary>
        /// Stops the listeners returned by GetUserAsync and GetUserUpdates; nulls are skipped.
        /// </summary>
        public void StopUserSubscription(string uid, object userListener, object updatesListener)
        {
            Stop(userListener);
            Stop(updatesListener);
        }

        /// <summary>
        /// Fills target in place on every change and then calls back with it; calls back with null
        /// and stops when the update is gone. Existing comment relation objects are kept.
        /// </summary>
        public object GetUpdate(string id, Action<Update> onUpdate, Update target)
        {
            Listener listener = null;
            listener = (Listener)Listen($"updates/{id}", token =>
            {
                // Without its creation time only a late child write (seen by, a like) is left of a deleted update.
                if (!(token is JObject data) || data["created"] == null)
                {
                    Stop(listener);
                    onUpdate(null);
                    return;
                }
                target.Id = id;
                target.MainText = (string)data["mainText"];
                target.FirebaseImage = (string)data["firebaseImage"];
                target.FirebaseVideo = (string)data["firebaseVideo"];
                target.Created = (long?)data["created"] ?? 0;
                target.AuthorName = (string)data["authorName"];
                target.UserId = (string)data["userId"];
                target.FirebaseUserId = (string)data["firebaseUserId"];
                target.NumberOfRecipients = (int?)data["numberOfRecipients"] ?? 0;
                target.NumberOfLikes = Keys(data["likes"]).Count;
                var old = target.CommentRelations ?? new Dictionary<string, CommentRelation>();
                var keys = Keys(data["commentRelations"]);
                target.CommentRelations = keys.Count == 0 ? null : keys.ToDictionary(k => k, k => old.TryGetValue(k, out var rel) ? rel : new CommentRelation());
                onUpdate(target);
            });
            return listener;
        }

        public void GetSeenBy(string id, Action<ICollection> onSeenBy)
        {
            Task.Run(async () =>
            {
                var token = await GetAsync($"updates/{id}/seenBy");
                Deliver(() => onSeenBy(token == null ? null : Keys(token)));
            });
        }

        public void MarkUpdateAsSeen(string id, string idStoreId)
        {
            Write(HttpMethod.Put, $"updates/{id}/seenBy/{idStoreId}", true);
        }

        public void MarkUpdateAsDeleted(string id, string uid)
        {
            Write(HttpMethod.Put, $"users/{uid}/updates/{id}/deleted", true);
        }

        public void DeleteUpdate(string id)
        {
            Write(HttpMethod.Delete, $"updates/{id}", null);
        }

        public void EditUpdate(UpdateBase update)
        {
            Write(new HttpMethod("PATCH"), $"updates/{update.Id}", new { update.MainText, update.FirebaseImage, update.FirebaseVideo });
        }

        /// <summary>
        /// A like is kept under the update and under the user; an unlike removes both.
        /// </summary>
        public void SetUpdateLikeStatus(string id, bool status, string uid, string idStoreId)
        {
            var method = status ? HttpMethod.Put : HttpMethod.Delete;
            Write(method, $"updates/{id}/likes/{idStoreId}", status ? (object)true : null);
            Write(method, $"users/{uid}/likedUpdates/{id}", status ? (object)true : null);
        }

        /// <summary>
        /// Refills likes (IdStore id to status) on every change and then calls back with it.
        /// </summary>
        public object FetchLikesForUpdates(string id, Dictionary<string, bool> likes, Action<Dictionary<string, bool>> onChange)
        {
            return Listen($"updates/{id}/likes", token =>
            {
                likes.Clear();
                foreach (var like in token?.ToObject<Dictionary<string, bool>>() ?? new Dictionary<string, bool>())
                {
                    likes[like.Key] = like.Value;
                }
                onChange(likes);
            });
        }

        /// <summary>
        /// The IdStore ids the update was shared with.
        /// </summary>
        public async Task<List<string>> GetUpdateRecipients(string id)
        {
            var token = await GetAsync($"updates/{id}/recipients");
            return token is JArray array ? array.Values<string>().Where(r => r != null).ToList() : Keys(token);
        }

        /// <summary>
        /// Fills target in place on every change; calls back with null and stops when it is removed.
        /// </summary>
        public object GetComment(string commentId, Action<Comment> onComment, Comment target)
        {
            Listener listener = null;
            listener = (Listener)Listen($"comments/{commentId}", token =>
            {
                if (!(token is JObject data))
                {
                    Stop(listener);
                    onComment(null);
                    return;
                }
                target.UserId = (string)data["userId"];
                target.AuthorId = (string)data["authorId"];
                target.Created = (long?)data["created"] ?? 0;
                target.Text = (string)data["text"];
                onComment(target);
            });
            return listener;
        }

        public void CreateComment(string updateId, Comment comment)
        {
            Task.Run(async () =>
            {
                try
                {
                    var json = await SendAsync(HttpMethod.Post, DbUrl("comments"), new { comment.UserId, comment.AuthorId, comment.Created, comment.Text });
                    var key = (string)JObject.Parse(json)["name"];
                    await SendAsync(HttpMethod.Put, DbUrl($"updates/{updateId}/commentRelations/{key}"), true);
                }
                catch (Exception ex)
                {
                    errorHandler?.Invoke(ex);
                }
            });
        }

        public void RemoveComment(string updateId, string commentId)
        {
            Write(HttpMethod.Delete, $"updates/{updateId}/commentRelations/{commentId}", null);
            Write(HttpMethod.Delete, $"comments/{commentId}", null);
        }

        /// <summary>
        /// Stores the local file under storagePath and calls back with its download address
        /// (null when the upload failed).
        /// </summary>
        public void UploadFile(string localPath, string storagePath, Action<FirebaseFileResult> onCompletion)
        {
            Task.Run(async () =>
            {
                var result = new FirebaseFileResult();
                try
                {
                    var content = new ByteArrayContent(File.ReadAllBytes(localPath));
                    var response = await client.PostAsync(BackendAddress.Resolve(BaseUrl + "storage/" + storagePath), content);
                    response.EnsureSuccessStatusCode();
                    result.DownloadUrl = (string)JObject.Parse(await response.Content.ReadAsStringAsync())["url"];
                }
                catch (Exception ex)
                {
                    errorHandler?.Invoke(ex);
                }
                Deliver(() => onCompletion(result));
            });
        }

        /// <summary>
        /// Replaces the excluded IdStore ids of one share group ("share{n}").
        /// </summary>
        public void StoreShareToFilter(string uid, int shareTo, List<string> disabledUserList)
        {
            Write(HttpMethod.Put, $"users/{uid}/shareFilter/share{shareTo}", (disabledUserList ?? new List<string>()).Distinct().ToDictionary(u => u, u => true));
        }

        public void AddDashedUser(string uid, DashedUser user)
        {
            Write(HttpMethod.Post, $"users/{uid}/dashedTeamMembers", user);
        }

        public void RemoveDashedUser(string uid, string key)
        {
            Write(HttpMethod.Delete, $"users/{uid}/dashedTeamMembers/{key}", null);
        }

        private static string DbUrl(string path)
        {
            return BackendAddress.Resolve($"{BaseUrl}db/{path}.json");
        }

        private static List<string> Keys(JToken token)
        {
            return token is JObject obj ? obj.Properties().Select(p => p.Name).ToList() : new List<string>();
        }

        private async Task<JToken> GetAsync(string path)
        {
            try
            {
                var token = JToken.Parse(await client.GetStringAsync(DbUrl(path)));
                return token.Type == JTokenType.Null ? null : token;
            }
            catch (Exception ex)
            {
                errorHandler?.Invoke(ex);
                return null;
            }
        }

        private static async Task<string> SendAsync(HttpMethod method, string url, object body)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body, jsonSettings), Encoding.UTF8, "application/json");
            }
            using (var response = await client.SendAsync(request))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        private void Write(HttpMethod method, string path, object body)
        {
            Task.Run(async () =>
            {
                try
                {
                    await SendAsync(method, DbUrl(path), body);
                }
                catch (Exception ex)
                {
                    errorHandler?.Invoke(ex);
                }
            });
        }

        /// <summary>
        /// Polls path and calls onValue (null for a missing path) with the first value and each
        /// changed one, until the returned listener is stopped.
        /// </summary>
        private object Listen(string path, Action<JToken> onValue)
        {
            var listener = new Listener();
            lock (listeners)
            {
                listeners.Add(listener);
            }
            Task.Run(async () =>
            {
                string last = null;
                bool failing = false;
                while (!listener.Stopped)
                {
                    try
                    {
                        var json = await client.GetStringAsync(DbUrl(path));
                        if (json != last && !listener.Stopped)
                        {
                            last = json;
                            var token = JToken.Parse(json);
                            Deliver(() => onValue(token.Type == JTokenType.Null ? null : token));
                        }
                        failing = false;
                    }
                    catch (Exception ex)
                    {
                        // A failing path is reported once, not on every poll.
                        if (!failing)
                        {
                            errorHandler?.Invoke(ex);
                        }
                        failing = true;
                    }
                    await Task.Delay(PollInterval);
                }
            });
            return listener;
        }

        private void Stop(object listener)
        {
            if (listener is Listener l)
            {
                l.Stopped = true;
                lock (listeners)
                {
                    listeners.Remove(l);
                }
            }
        }

        private void Deliver(Action action)
        {
            (FirebaseXamarinHelper.RunOnUIThread ?? (a => a()))(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    errorHandler?.Invoke(ex);
                }
            });
        }
    }
}
