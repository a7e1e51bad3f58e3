// The replacement backend: one program answering every backend the app calls, each under /{original host}/{original path}
// (the app's DALNONO_SERVER setting rewrites its addresses that way). Data starts from seed.json beside it (or DALNONO_SEED);
// what the app writes is kept in memory. Listens on --urls / ASPNETCORE_URLS, default http://127.0.0.1:5080.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var log = Environment.GetEnvironmentVariable("DALNONO_SERVER_LOG") == "1";

// One request at a time: the in-memory state needs no further locking.
app.Use(async (ctx, next) =>
{
    await S.Gate.WaitAsync();
    try
    {
        await next();
    }
    finally
    {
        S.Gate.Release();
        if (log)
        {
            Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode}");
        }
    }
});
Identity.Map(app);
Store.Map(app);
Gql.Map(app);
app.MapGet("/", () => "replacement backend");

// Service-portal gateway (camelCase).
const string SP = "/serviceportal.example";
app.MapGet(SP + "/rest/onboarding/{code}", (string code) =>
    S.J(S.Portals((S.Seed["codes"] as JsonObject).FirstOrDefault(c => c.Key.Equals(code.Trim(), StringComparison.OrdinalIgnoreCase)).Value)));
app.MapGet(SP + "/rest/portals/{code}", (string code) => S.Portal(code) is JsonObject p ? S.J(S.PortalObj(p)) : Results.NotFound());
app.MapGet(SP + "/rest/portals/{code}/news", (string code, int? take, int? skip) => S.J(S.A(S.ByPortal("news", code).Skip(skip ?? 0).Take(take ?? 20))));
app.MapGet(SP + "/rest/portals/{code}/contacts", (string code) => S.J(S.A(S.ByPortal("contacts", code))));
app.MapGet(SP + "/api/service-portal/portal-codes", (HttpRequest r) => S.Account(Identity.Read(S.BearerToken(r))) is JsonObject acc
    ? S.J(S.Portals(acc["portals"])) : Results.Unauthorized());

// DALNONOWeb groups (PascalCase); the caller is the subject of the bearer token (MW access token) where one is sent.
const string WP = "/workplace-portal.example/api";
app.MapGet(WP + "/FAQ", () => S.J(S.Seed["faq"]));
app.MapGet(WP + "/FAQ/ConferenceRooms", () => S.J(S.Seed["conferenceRooms"]));
app.MapGet(WP + "/Lunch/TodaysLunchBySite", (string hri) => S.J(S.Seed["lunch"][hri?.ToLowerInvariant() ?? ""] ?? new JsonArray()));
app.MapGet(WP + "/Meetingroom/GetRooms", (string site) => S.J(Api.Rooms(site)));
app.MapPost(WP + "/Meetingroom/BookRoom", async (HttpRequest r) => Api.Book(await S.Body(r) as JsonObject, S.Caller(r)));
app.MapGet(WP + "/Texts/GetText", (string key, bool? fromGlobalText) => S.J(new JsonObject
{
    ["Id"] = S.Seed["texts"].AsObject().Select(t => t.Key).ToList().IndexOf(key) + 1, ["Key"] = key, ["Data"] = S.Str(S.Seed["texts"][key ?? ""]) ?? "", ["MimeType"] = "text/html"
}));
app.MapGet(WP + "/ThirdPartyIdentity", (HttpRequest r) => S.Account(Identity.Read(S.BearerToken(r))) is JsonObject acc
    ? S.J(Identity.Token(acc, "smartassistant", S.Base(r) + "/identity.example/")) : Results.Unauthorized());
app.MapGet(WP + "/ServiceRequests", (int? pageNumber) => S.J(Api.ServiceRequests(pageNumber ?? 0)));
app.MapGet(WP + "/ServiceRequests/{itemId}", (string itemId) => S.Find(S.Arr("serviceRequests"), "TicketId", itemId) is JsonObject sr ? S.J(sr) : Results.NotFound());
// The fault form (the fault-report module's formUrl; a place's QR code holds it with ?place=): a report is one of its links, kept as an open request.
app.MapGet("/serviceportal.example/forms/fault", (string place) => Api.FaultForm(place));
app.MapGet("/serviceportal.example/forms/fault/report", (string place, string what) => Api.FaultReport(place, what));
app.MapGet(WP + "/UserSetting", (HttpRequest r) => S.J(Api.Settings(S.Caller(r))));
app.MapPost(WP + "/UserSetting", async (HttpRequest r) =>
{
    var settings = Api.Settings(S.Caller(r));
    foreach (var kv in (await S.Body(r) as JsonObject)?.ToList() ?? new())
    {
        settings[kv.Key] = kv.Value?.DeepClone();
    }
    return S.J("Saved");
});
app.MapPost(WP + "/UserSetting/ResendVerificationEmail", (HttpRequest r) =>
{
    var mails = S.Seed["verificationMails"];
    mails[S.Caller(r)] = (S.Long(mails[S.Caller(r)]) ?? 0) + 1;
    return S.J("Sent");
});

// Users directory; profile photos (a small PNG for every directory id, on the three photo hosts).
const string UD = "/api-gateway.example/users";
app.MapGet(UD + "/user/{id}", (string id) => S.User(id) is JsonObject u ? S.J(Api.Tree(u)) : Results.NotFound());
app.MapGet(UD + "/mypeers/{id}", (string id) => S.User(id) is JsonObject me
    ? S.J(S.A(Api.Reports(S.Str(me["mgrId"])).Where(u => u != me).Prepend(S.User(S.Str(me["mgrId"]))).Where(u => u != null).Select(Api.Tree))) : Results.NotFound());
app.MapGet(UD + "/shareteam/{id}", (string id) => S.J(S.A(Api.Reports(id).Select(u => u["id"]))));
app.MapGet(UD + "/shareall/{id}", (string id) => S.J(S.A(Api.Below(id).Select(u => u["id"]))));
app.MapGet(UD + "/sharepeers/{id}", (string id) => S.J(S.A(Api.SharePeers(id).ToArray())));
app.MapGet(UD + "/all", () => S.J(new JsonObject(S.Arr("directory").Select(u => KeyValuePair.Create(S.Str(u["id"]),
    (JsonNode)new JsonObject { ["t"] = S.Str(u["title"]), ["f"] = S.Str(u["fname"]), ["l"] = S.Str(u["lname"]) })))));
foreach (var host in new[] { "profiles.example", "profile-images.example", "images.example" })
{
    app.MapGet("/" + host + "/{**id}", (string id) => S.User(id?.Trim('/')) != null ? Results.Bytes(S.Png, "image/png") : Results.NotFound());
}

// Parking, chargers, bike service, push registration, translate, knowledge guides.
app.MapGet("/apimanagement.example/parking/list", () => S.J(S.Seed["parking"]));
app.MapGet("/chargehub.example/chargehubapi/api/v1/charger/site/{id}", (string id) =>
    S.J(S.A(S.Seed["chargers"].AsObject().Where(c => S.Str(S.Seed["chargerSite"]) == id).Select(c => Api.Charger(c.Key)))));
app.MapGet("/www.cykelservice.nu/cs/capi/{fn}", (string fn, HttpRequest r) => Api.Bike(fn, r.Query));
app.MapPost("/workplaceapi.example/api/push/register", async (HttpRequest r) =>
{
    var reg = await S.Body(r) as JsonObject ?? new JsonObject();
    reg["registrationId"] = "reg-" + (S.Arr("pushRegistrations").Count + 1);
    reg["user"] = S.Caller(r);
    // A device registers again on each portal load: its handle keeps one registration, with the latest portal.
    S.Arr("pushRegistrations").Where(g => S.Str(g["handle"]) == S.Str(reg["handle"])).ToList().ForEach(g => S.Arr("pushRegistrations").Remove(g));
    S.Arr("pushRegistrations").Add(reg);
    return S.J(reg["registrationId"].DeepClone());
});
app.MapGet("/apimanagement.example/translate/{kind}/{id}/{lang}", (string kind, string id) =>
    (kind == "update" ? Store.Get("updates/" + id)?["mainText"] : null) is JsonNode text ? S.J(new JsonObject { ["Text"] = text.DeepClone() }) : Results.NotFound());
// Knowledge guides: the list and the sign-in (a session cookie) take the third-party token; a guide page needs the cookie.
var guideToken = (HttpRequest r) => S.Str(Identity.Read(S.BearerToken(r))?["aud"]) == "smartassistant";
app.MapGet("/api.example/training/v2/guides/{**rest}", (HttpRequest r) => !guideToken(r) ? Results.Unauthorized() : S.J(new JsonObject
{
    ["hitsPerPage"] = 20, ["totalPages"] = 1, ["totalHits"] = S.Arr("guides").Count, ["currentPage"] = 1, ["results"] = S.A(S.Arr("guides"))
}));
app.MapGet("/smartassistant.example/{**path}", (string path, HttpRequest r, HttpResponse res) =>
{
    var sessions = (S.Seed["guideSessions"] ??= new JsonArray()).AsArray();
    if (path.StartsWith("thumbs/"))
    {
        return Results.Bytes(S.Png, "image/png");
    }
    if (path == "Home")
    {
        if (!guideToken(r))
        {
            return Results.Unauthorized();
        }
        sessions.Add(Guid.NewGuid().ToString("N"));
        res.Cookies.Append("smartassistant", S.Str(sessions[^1]), new CookieOptions { Path = "/" });
        return Results.Ok();
    }
    var guide = S.Arr("guides").FirstOrDefault(g => S.Str(g["fullURL"]).EndsWith("/" + path));
    return guide == null ? Results.NotFound() : !sessions.Any(x => S.Str(x) == r.Cookies["smartassistant"])
        ? Results.Content("<html><head><title>Sign in to read the guides</title></head></html>", "text/html", null, 401)
        : Results.Content($"<html><head><title>{S.Str(guide["name"])}</title></head><body><p>{S.Str(guide["summary"])}</p></body></html>", "text/html");
});
// The web pages that modules and menus point at (seed "pages", by host/path); {name} is the user data sent, if any.
app.MapGet("/{host}/{**path}", (string host, string path, HttpRequest r) => S.Str(S.Seed["pages"]?[host + "/" + path]) is string page
    ? Results.Content(page.Replace("{name}", System.Net.WebUtility.HtmlEncode(r.Query["name"])), "text/html") : Results.NotFound());

// Admin: values the tests change between calls, and a look at the kept state.
app.MapPost("/_admin/parking/{id}", async (string id, HttpRequest r) =>
{
    var (p, b) = (S.Find(S.Arr("parking"), "ID", id), await S.Body(r));
    return p == null ? Results.NotFound() : S.J(p["Value"] = S.Long(S.Arg(b, r, "value")) ?? S.Long(p["Capacity"]) - S.Long(S.Arg(b, r, "free")) ?? S.Long(p["Value"]));
});
app.MapPost("/_admin/charger/{id}", async (string id, HttpRequest r) =>
{
    var b = await S.Body(r);
    var plugged = S.Arg(b, r, "plugged");
    return S.J(S.Seed["chargers"][id] = plugged != null ? plugged == "true" : !"Available".Equals(S.Arg(b, r, "status"), StringComparison.OrdinalIgnoreCase));
});
// Sets fields of a meeting room (of every room for "all"), e.g. {"IsOccupied":true}.
app.MapPost("/_admin/room/{id}", async (string id, HttpRequest r) =>
{
    var b = await S.Body(r) as JsonObject ?? new JsonObject();
    var rooms = S.Arr("rooms").Cast<JsonObject>().Where(x => id == "all" || S.Str(x["Id"]) == id).ToList();
    rooms.ForEach(x => b.ToList().ForEach(kv => x[kv.Key] = kv.Value?.DeepClone()));
    return rooms.Count == 0 ? Results.NotFound() : S.J(rooms.Count);
});
app.MapPost("/_admin/signin/{sub}", (string sub) => S.Account(sub) == null ? Results.NotFound() : S.J(S.Seed["signedInAccount"] = sub));
app.MapPost("/_admin/account/{sub}", async (string sub, HttpRequest r) =>
{
    var (acc, b) = (S.Account(sub), await S.Body(r) as JsonObject);
    foreach (var kv in acc == null || b == null ? new() : b.ToList())
    {
        (kv.Key == "portals" || kv.Key == "idStoreId" ? acc : acc["claims"])[kv.Key] = kv.Value?.DeepClone();
    }
    return acc == null ? Results.NotFound() : S.J(acc);
});
// Sends a push {title, body, data} to the devices registered for "portal" and/or "user": kept in pushSent and returned as
// [{to: handle, title, body, data}], which the device stand-in's Phone.Push hands to the app (the push network's part).
app.MapPost("/_admin/push", async (HttpRequest r) =>
{
    var b = await S.Body(r) as JsonObject ?? new JsonObject();
    var sent = S.A(S.Arr("pushRegistrations").Where(g => (b["portal"] == null || g["tags"].AsArray().Any(t => S.Str(t) == S.Str(b["portal"])))
        && (b["user"] == null || S.Str(g["user"]) == S.Str(b["user"])))
        .Select(g => new JsonObject { ["to"] = S.Str(g["handle"]), ["title"] = b["title"]?.DeepClone(), ["body"] = b["body"]?.DeepClone(), ["data"] = b["data"]?.DeepClone() ?? new JsonObject() }));
    (S.Seed["pushSent"] ??= new JsonArray()).AsArray().Add(sent.DeepClone());
    return S.J(sent);
});
// A news article published on a portal (the body: one NewsListObjItem).
app.MapPost("/_admin/news/{code}", async (string code, HttpRequest r) =>
{
    var (news, item) = (S.Seed["news"][code] as JsonArray, await S.Body(r) as JsonObject);
    news?.Insert(0, item);
    return news == null || item == null ? Results.NotFound() : S.J(item);
});
// Sets the metadata of a portal's module (the body: [{type, value}]).
app.MapPost("/_admin/module/{code}/{type}", async (string code, string type, HttpRequest r) =>
    S.Find(S.Portal(code)?["modules"] as JsonArray ?? new JsonArray(), "type", type) is JsonObject m ? S.J(m["metadata"] = await S.Body(r)) : Results.NotFound());
// A knowledge guide published (the body: one guide of the list).
app.MapPost("/_admin/guides", async (HttpRequest r) =>
{
    if (await S.Body(r) is not JsonObject guide)
    {
        return Results.BadRequest();
    }
    S.Arr("guides").Add(guide);
    return S.J(guide);
});
app.MapPost("/_admin/token-lifetime/{seconds:int}", (int seconds) => S.J(S.Seed["tokenLifetime"] = seconds));
app.MapGet("/_admin/state", () => S.J(S.Seed));
app.MapPost("/_admin/reset", () =>
{
    S.Seed = S.Load();
    S.Files.Clear();
    return Results.Ok();
});
app.Run();

/// <summary>The kept state (the seed, changed in place) and the helpers every part uses.</summary>
static class S
{
    public static JsonObject Seed = Load();
    public static readonly SemaphoreSlim Gate = new(1, 1);
    public static readonly Dictionary<string, (byte[] Data, string Type)> Files = new();
    public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
    static readonly JsonSerializerOptions Relaxed = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>Reads the seed and turns its relative times (booking minutes, bike slot days from now) into dates.</summary>
    public static JsonObject Load()
    {
        var seed = JsonNode.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("DALNONO_SEED") ?? Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();
        var now = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute, DateTimeKind.Utc);
        foreach (var (b, i) in seed["rooms"].AsArray().SelectMany(r => r["Bookings"].AsArray()).Select((b, i) => (b, i)))
        {
            b["Id"] = "seed-" + (i + 1);
            b["Start"] = now.AddMinutes(Long(b["in"]) ?? 0).ToString("o");
            b["End"] = now.AddMinutes((Long(b["in"]) ?? 0) + (Long(b["minutes"]) ?? 30)).ToString("o");
        }
        foreach (var slot in seed["bikeSlots"].AsArray())
        {
            slot["datum"] = DateTime.Today.AddDays(Long(slot["day"]) ?? 1).ToString("yyyy-MM-dd");
        }
        return seed;
    }

    public static IResult J(JsonNode n, int status = 200) => Results.Content(n?.ToJsonString(Relaxed) ?? "null", "application/json", null, status);

    public static JsonArray A(IEnumerable<JsonNode> items) => new(items.Select(i => i?.DeepClone()).ToArray());

    public static JsonArray A(params string[] items) => new(items.Select(i => (JsonNode)i).ToArray());

    public static JsonArray Arr(string key) => Seed[key].AsArray();

    /// <summary>A value as text (strings unquoted, numbers and booleans as JSON), or null.</summary>
    public static string Str(JsonNode n) => n is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : null;

    public static long? Long(JsonNode n) => long.TryParse(Str(n), NumberStyles.Any, CultureInfo.InvariantCulture, out var l) ? l : null;

    public static JsonObject Find(JsonArray list, string key, string value) => list.FirstOrDefault(x => value != null && value.Equals(Str(x?[key]), StringComparison.OrdinalIgnoreCase)) as JsonObject;

    public static string Base(HttpRequest r) => $"{r.Scheme}://{r.Host}{r.PathBase}";

    /// <summary>The request body as JSON, read leniently: raw control characters (newlines in GraphQL queries) count as spaces.</summary>
    public static async Task<JsonNode> Body(HttpRequest r)
    {
        var text = await new StreamReader(r.Body).ReadToEndAsync();
        try
        {
            return JsonNode.Parse(new string(text.Select(c => c < ' ' ? ' ' : c).ToArray()));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>A field of the JSON body, else the query string parameter of that name.</summary>
    public static string Arg(JsonNode body, HttpRequest r, string key) => Str(body?[key]) ?? (r.Query.ContainsKey(key) ? r.Query[key].ToString() : null);

    public static string BearerToken(HttpRequest r) => r.Headers.Authorization.ToString() is var h && h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h[7..].Trim() : null;

    public static IEnumerable<JsonObject> Accounts() => Arr("accounts").Cast<JsonObject>();

    public static JsonObject Account(string sub) => Accounts().FirstOrDefault(a => sub != null && Str(a["sub"]) == sub);

    public static JsonObject Account(JsonObject claims) => Account(Str(claims?["sub"]));

    /// <summary>Who is calling: the subject of a valid bearer token, else "anonymous".</summary>
    public static string Caller(HttpRequest r) => Str(Identity.Read(BearerToken(r))?["sub"]) ?? "anonymous";

    public static JsonObject User(string id) => Find(Arr("directory"), "id", id);

    public static JsonObject Portal(string code) => Find(Arr("portals"), "portalCode", code);

    public static IEnumerable<JsonNode> ByPortal(string key, string code) =>
        Seed[key].AsObject().FirstOrDefault(p => p.Key.Equals(code, StringComparison.OrdinalIgnoreCase)).Value as JsonArray ?? new JsonArray();

    /// <summary>The portals of a list of codes as PortalCodeObjItem (without their modules).</summary>
    public static JsonArray Portals(JsonNode codes) => A((codes as JsonArray ?? new JsonArray()).Select(c => Portal(Str(c))).Where(p => p != null).Select(p =>
    {
        var o = p.DeepClone().AsObject();
        o.Remove("modules");
        return o;
    }));

    /// <summary>A portal as PortalObj: its code, and its modules with their metadata as one object.</summary>
    public static JsonObject PortalObj(JsonObject p)
    {
        var o = p.DeepClone().AsObject();
        o["code"] = Str(p["portalCode"]);
        foreach (var m in o["modules"].AsArray())
        {
            m["metadata"] = new JsonObject((m["metadata"] as JsonArray ?? new JsonArray()).Select(x => KeyValuePair.Create(Str(x["type"]), x["value"]?.DeepClone())));
        }
        return o;
    }
}
