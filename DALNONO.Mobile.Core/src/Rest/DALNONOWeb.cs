using Microsoft.Rest;
using Newtonsoft.Json;
using Microsoft.Rest.Serialization;
using System.Net.Http;

namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// Each service group gets a reference to this client, so they all share its HTTP pipeline,
    /// base URI and JSON settings.
    /// </summary>
    public class DALNONOWeb : ServiceClient<DALNONOWeb>, ICMWWeb
    {
        /// <summary>
        /// The base URI of the service.
        /// </summary>
        public System.Uri BaseUri { get; set; }

        /// <summary>
        /// Gets or sets json serialization settings.
        /// </summary>
        public JsonSerializerSettings SerializationSettings { get; private set; }

        /// <summary>
        /// Gets or sets json deserialization settings.
        /// </summary>
        public JsonSerializerSettings DeserializationSettings { get; private set; }


        /// <summary>
        /// Gets the IFAQ.
        /// </summary>
        public virtual IFAQ FAQ { get; private set; }

        /// <summary>
        /// Gets the IFaultReportOperations.
        /// </summary>
        public virtual IFaultReportOperations FaultReport { get; private set; }

        /// <summary>
        /// Gets the ILunch.
        /// </summary>
        public virtual ILunch Lunch { get; private set; }

        /// <summary>
        /// Gets the IMeetingroom.
        /// </summary>
        public virtual IMeetingroom Meetingroom { get; private set; }

        /// <summary>
        /// Gets the INews.
        /// </summary>
        public virtual INews News { get; private set; }

        /// <summary>
        /// Gets the IOnboarding.
        /// </summary>
        public virtual IOnboarding Onboarding { get; private set; }

        /// <summary>
        /// Gets the IPush.
        /// </summary>
        public virtual IPush Push { get; private set; }

        /// <summary>
        /// Gets the IServicePointOperations.
        /// </summary>
        public virtual IServicePointOperations ServicePoint { get; private set; }

        /// <summary>
        /// Gets the ITexts.
        /// </summary>
        public virtual ITexts Texts { get; private set; }

        /// <summary>
        /// Gets the IThirdPartyIdentity.
        /// </summary>
        public virtual IThirdPartyIdentity ThirdPartyIdentity { get; private set; }

        /// <summary>
        /// Gets the IServiceRequests.
        /// </summary>
        public virtual IServiceRequests ServiceRequests { get; private set; }

        /// <summary>
        /// Gets the IUserSettings.
        /// </summary>
        public virtual Models.IUserSettings UserSettings { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DALNONOWeb class.
        /// </summary>
        /// <param name='handlers'>
        /// Optional. The delegating handlers to add to the http client pipeline.
        /// </param>
        public DALNONOWeb(params DelegatingHandler[] handlers) : base(handlers)
        {
            // Initialize runs after the base constructor has built the HTTP pipeline, so the
            // service groups are created against a client that is already set up.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the DALNONOWeb class.
        /// </summary>
        /// <param name='rootHandler'>
        /// Optional. The http client handler used to handle http transport.
        /// </param>
        /// <param name='handlers'>
        /// Optional. The delegating handlers to add to the http client pipeline.
        /// </param>
        public DALNONOWeb(System.Net.Http.HttpClientHandler rootHandler, params DelegatingHandler[] handlers) : base(rootHandler, handlers)
        {
            // Every constructor reaches Initialize exactly once, either directly or through the
            // this(...) chain.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the DALNONOWeb class.
        /// </summary>
        /// <param name='baseUri'>
        /// Optional. The base URI of the service.
        /// </param>
        /// <param name='handlers'>
        /// Optional. The delegating handlers to add to the http client pipeline.
        /// </param>
        public DALNONOWeb(System.Uri baseUri, params DelegatingHandler[] handlers) : this(handlers)
        {
            // The chained constructor has already run Initialize and set the default base URI, so
            // a null baseUri throws only after the service groups exist.
            if (baseUri == null)
            {
                throw new System.ArgumentNullException("baseUri");
            }
            // This assignment replaces the default URI set in Initialize, so the order matters.
            // Setting BaseUri before calling this(...) would have it overwritten.
            BaseUri = baseUri;
        }

        /// <summary>
        /// Initializes a new instance of the DALNONOWeb class.
        /// </summary>
        /// <param name='baseUri'>
        /// Optional. The base URI of the service.
        /// </param>
        /// <param name='rootHandler'>
        /// Optional. The http client handler used to handle http transport.
        /// </param>
        /// <param name='handlers'>
        /// Optional. The delegating handlers to add to the http client pipeline.
        /// </param>
        public DALNONOWeb(System.Uri baseUri, System.Net.Http.HttpClientHandler rootHandler, params DelegatingHandler[] handlers) : this(rootHandler, handlers)
        {
            if (baseUri == null)
            {
                throw new System.ArgumentNullException("baseUri");
            }
            BaseUri = baseUri;
        }

        /// <summary>
        /// Initializes client properties.
        /// </summary>
        private void Initialize()
        {
            // The service groups are created before BaseUri and the JSON settings are assigned.
            // They must therefore read those values from the client when a request is made, not
            // copy them in their constructors.
            FAQ = new FAQ(this);
            FaultReport = new FaultReportOperations(this);
            Lunch = new Lunch(this);
            Meetingroom = new Meetingroom(this);
            News = new News(this);
            Onboarding = new Onboarding(this);
            Push = new Push(this);
            ServicePoint = new ServicePointOperations(this);
            Texts = new Texts(this);
            ThirdPartyIdentity = new ThirdPartyIdentity(this);
            ServiceRequests = new ServiceRequests(this);
            // This property is declared as Models.IUserSettings, so the object assigned here must
            // implement that interface.
            UserSettings = new UserSetting(this);
            // This is the default endpoint when no baseUri is passed. Because BaseUri has a public
            // setter, it can still be changed after the client is built.
            BaseUri = new System.Uri(Helpers.BackendAddress.Resolve("http://workplace-portal.example:80"));
            // Outgoing JSON is indented, writes dates in ISO format as UTC, and leaves out null
            // properties. ReadOnlyJsonContractResolver keeps read-only properties out of request
            // bodies.
            SerializationSettings = new JsonSerializerSettings
            {
                Formatting = Newtonsoft.Json.Formatting.Indented,
                DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc,
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Serialize,
                ContractResolver = new ReadOnlyJsonContractResolver(),
                Converters = new System.Collections.Generic.List<JsonConverter>
                    {
                        new Iso8601TimeSpanConverter()
                    }
            };
            // These match the serialization settings except that there is no Formatting option,
            // which does not affect reading. Incoming dates are converted to UTC, and ISO 8601
            // duration strings become TimeSpan values.
            DeserializationSettings = new JsonSerializerSettings
            {
                DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc,
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Serialize,
                ContractResolver = new ReadOnlyJsonContractResolver(),
                Converters = new System.Collections.Generic.List<JsonConverter>
                    {
                        new Iso8601TimeSpanConverter()
                    }
            };

        }
    }
}
