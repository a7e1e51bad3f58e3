/*
 * Models people from the user directory and loads them over HTTP. IdStoreUser is a bindable
 * record: its setters skip unchanged values and raise change notices for the property and for the
 * computed properties built from it. UserName is a compact name record with shared placeholder
 * instances. UserService builds every URL from one resolved base and sends each request through a
 * client that carries the subscription header. Per-user failures go to OnError with a null result,
 * and the full name list is kept in the cache helper.
 */
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Extensions;
using DALNONO.Mobile.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    [Serializable]
    public class IdStoreUser : BasePropertyChange, IBaseUser
    {
        private string id;
        private string fname;
        private string lname;
        private string phone;
        private string mail;
        private string fbId;
        private string title;
        private string mgrId;
        private string dateOfBirth;
        private List<IdStoreUser> _users;
        private bool isDashed;

        /// <summary>
        /// Changing Id also notifies IdStoreId, which simply returns Id, so bindings on either
        /// property refresh.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get => id; set { if(String.Equals(this.id, value, StringComparison.Ordinal)) return; this.id = value; this.OnPropertyChanged(nameof(IdStoreId)); this.OnPropertyChanged(nameof( Id)); } }
        [JsonProperty("fname")]
        public string FirstName { get => fname; set { if (String.Equals(this.fname, value, StringComparison.Ordinal)) return; this.fname = value; this.OnPropertyChanged(nameof(Name)); this.OnPropertyChanged(nameof(FirstName)); } }
        [JsonProperty("lname")]
        public string LastName { get => lname; set { if (String.Equals(this.lname, value, StringComparison.Ordinal)) return; this.lname = value; this.OnPropertyChanged(nameof(Name)); this.OnPropertyChanged(nameof(LastName)); } }
        [JsonProperty("phone")]
        public string Phone { get => phone; set { if (String.Equals(this.phone, value, StringComparison.Ordinal)) return; this.phone = value; this.OnPropertyChanged(nameof(Phone)); } }
        [JsonProperty("mail")]
        public string Email { get => mail; set { if (String.Equals(this.mail, value, StringComparison.Ordinal)) return; this.mail = value; this.OnPropertyChanged(nameof(Email)); } }
        /// <summary>
        /// HasLoggedIn is true only when FirebaseUserId is non-empty, so a change here also
        /// notifies HasLoggedIn.
        /// </summary>
        [JsonProperty("fbId")]
        public string FirebaseUserId { get => fbId; set { if (String.Equals(this.fbId, value, StringComparison.Ordinal)) return; this.fbId = value; this.OnPropertyChanged(nameof(HasLoggedIn)); this.OnPropertyChanged(nameof(FirebaseUserId)); } }
        public bool HasLoggedIn => !string.IsNullOrEmpty(FirebaseUserId);
        [JsonProperty("title")]
        public string Title { get => title; set { if (String.Equals(this.title, value, StringComparison.Ordinal)) return; this.title = value; this.OnPropertyChanged(nameof(Title)); } }
        [JsonProperty("mgrId")]
        public string ManagerId { get => mgrId; set { if (String.Equals(this.mgrId, value, StringComparison.Ordinal)) return; this.mgrId = value; this.OnPropertyChanged(nameof(ManagerId)); } }
        /// <summary>
        /// A change notifies both derived birthday properties, which extension methods compute on
        /// each read.
        /// </summary>
        [JsonProperty("dateOfBirth")]
        public string DateOfBirth { get => dateOfBirth; set { if (String.Equals(this.dateOfBirth, value, StringComparison.Ordinal)) return; this.dateOfBirth = value; this.OnPropertyChanged(nameof(DateOfBirthAndAge)); this.OnPropertyChanged(nameof(DateOfBirthDateTimeFormat)); this.OnPropertyChanged(nameof(DateOfBirth)); } }

        /// <summary>
        /// List equality here is by reference, so assigning a new list with the same items still
        /// raises the notice.
        /// </summary>
        [JsonProperty("nodes")]
        public List<IdStoreUser> Users { get => _users; set { if (Equals(Users, value)) return; _users = value; this.OnPropertyChanged(nameof(Users)); } }

        /// <summary>
        /// For example, FirstName "Ann" with a null LastName gives "Ann " before Trim, so Name is
        /// "Ann". If both are null, Name is "".
        /// </summary>
        public string Name => (FirstName + " " + LastName).Trim();
        public string DateOfBirthAndAge => DateOfBirth.GetBirthdayDateAndAgeStringFormant();
        public DateTime? DateOfBirthDateTimeFormat => DateOfBirth.GetBirthdayDateDateTimeFormat();
        public string IdStoreId { get { return this.Id; } }

        public bool IsDashed { get => isDashed;
            set
            {
                if (isDashed == value) return;
                isDashed = value;
                this.OnPropertyChanged(nameof(IsDashed));
            }
        }
    }

    [Serializable]
    public class UserName
    {
        /// <summary>
        /// The JSON uses the single-letter keys t, f and l.
        /// </summary>
        [JsonProperty("t")]
        public string Title { get; set; }

        /// <summary>
        /// First and last names default to "", so Name has no null parts unless a caller sets one
        /// to null.
        /// </summary>
        [JsonProperty("f")]
        public string FirstName { get; set; } = "";

        [JsonProperty("l")]
        public string LastName { get; set; } = "";

        public string Name => (FirstName + " " + LastName).Trim();

        /// <summary>
        /// Loading and NotFound return the same shared instance on every read, so changing a
        /// property on one changes it for every holder.
        /// </summary>
        static UserName _loading = new UserName { FirstName = "Loading..." };

        public static UserName Loading
        {
            get { return _loading; }
        }

        static UserName _unkown = new UserName { FirstName = "Former Obterex User" };

        public static UserName NotFound
        {
            get { return _unkown; }
        }
    }


    public class UserService
    {
        /// <summary>
        /// The base address is resolved once, when the type is first used, and shared by all
        /// instances.
        /// </summary>
        private static readonly string USER_SERVICE_URL = BackendAddress.Resolve("https://api-gateway.example/users");
        ICacheStorageHelper cacheStorageHelper;
        HttpClient httpClient;

        public UserService(ICacheStorageHelper cacheStorageHelper, HttpClient httpClient)
        {
            this.cacheStorageHelper = cacheStorageHelper;
            this.httpClient = httpClient;
        }

        /// <summary>
        /// The caller sets this to observe failures. GetMyPeers, GetReach and GetUser report
        /// through it and return null, while GetUserList does not catch.
        /// </summary>
        public Action<Exception> OnError { get; set; }

        /// <summary>
        /// The first call builds a new HttpClient with the subscription header and stores it in the
        /// field, replacing the client passed to the constructor; later calls reuse it.
        /// </summary>
        HttpClient GetClient()
        {
            // A client passed in that already has the subscription header passes this check and is
            // reused as it is.
            if (this.httpClient != null && this.httpClient.DefaultRequestHeaders.Contains("Ocp-Apim-Subscription-Key"))
            {
                return httpClient;
            }
            this.httpClient = new HttpClient();
            this.httpClient.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", "YOUR_SUBSCRIPTION_KEY");
            return (httpClient);
        }

        /// <summary>
        /// GetReach indexes this array by share type, so the order must stay team, all, peers.
        /// </summary>
        static string[] shareUrls = new string[3] { "/shareteam/", "/shareall/", "/sharepeers/" };

        public async Task<List<IdStoreUser>> GetMyPeers(string userId)
        {
            try
            {
                // The user id goes into the path unescaped and is followed by a fixed query
                // string.
                return await this.GetClient().GetObjectAsync<List<IdStoreUser>>(USER_SERVICE_URL + $"/mypeers/{userId}" + "?d=3");
            }
            catch (Exception ex)
            {
                this.OnError?.Invoke(ex);
                return null;
            }

        }

        // shareType 0 team , 1 all, 2 peers
        public async Task<List<string>> GetReach(int type, string userId)
        {
            try
            {
                // For example, type 1 with user "u7" requests the base URL plus "/shareall/u7". A
                // type outside 0 to 2 throws IndexOutOfRangeException inside the try, so it is
                // reported through OnError and null is returned.
                return await this.GetClient().GetObjectAsync<List<string>>(USER_SERVICE_URL + shareUrls[type] + userId);
            }
            catch (Exception ex)
            {
                this.OnError?.Invoke(ex);
                return null;
            }

        }

        public async Task<IdStoreUser> GetUser(string id)
        {
            try
            {
                // Any exception from the request goes to OnError when a handler is set. The caller
                // gets null whether or not a handler is attached.
                return await this.GetClient().GetObjectAsync<IdStoreUser>(USER_SERVICE_URL + "/user/" + id);
            }
            catch (Exception ex)
            {
                this.OnError?.Invoke(ex);
                return null;
            }

        }

        public async Task<Dictionary<string, UserName>> GetUserList()
        {
            string cacheKey = "allusernames";
            // The whole name dictionary is stored under the single key "allusernames". Exceptions
            // from the request or from the cache helper propagate to the caller.
            return await cacheStorageHelper.CacheAndGetData(cacheKey, 7, async () =>
            {
                return await this.GetClient().GetObjectAsync<Dictionary<string, UserName>>(USER_SERVICE_URL + "/all");
            });
        }
    }
}
