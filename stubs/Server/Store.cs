// The replacement backend: the Firebase-like store (a JSON tree served RTDB-REST style under db/, file storage, sign-in by MW token)
// and the update POST of the people API, which writes a new update and its feed references into that tree (notes/social.md §6b).
using System.Text.Json.Nodes;

/// <summary>
/// Serves a JSON tree kept in S.Seed["store"] under db/ paths, keeps uploaded files in S.Files,
/// turns an account token into a store user id, and writes posted updates into that tree with
/// references under users/{fbId}/updates.
/// </summary>
static class Store
{
    const string FB = "/workplace-firebase.example";
    static long lastMs;
    static int seq;

    static JsonObject Root => S.Seed["store"].AsObject();

    public static void Map(WebApplication app)
    {
        // Unlike the Firebase Realtime Database REST API, query parameters such as auth or orderBy
        // are ignored and no security rules are checked.
        app.MapMethods(FB + "/db/{**path}", new[] { "GET", "PUT", "PATCH", "POST", "DELETE" }, async (HttpRequest r, string path) =>
        {
            path = (path ?? "").EndsWith(".json") ? path[..^5] : path ?? "";
            var body = r.Method is "GET" or "DELETE" ? null : await S.Body(r);
            var key = r.Method == "POST" ? PushId() : null;
            if (r.Method == "PATCH")
            {
                foreach (var kv in (body as JsonObject)?.ToList() ?? new())
                {
                    Set(path + "/" + kv.Key, kv.Value?.DeepClone());
                }
            }
            else if (r.Method != "GET")
            {
                Set(path + "/" + key, body);
            }
            return S.J(key != null ? new JsonObject { ["name"] = key } : r.Method == "GET" ? Get(path)?.DeepClone() : body);
        });
        app.MapMethods(FB + "/storage/{**name}", new[] { "POST", "PUT" }, async (HttpRequest r, string name) =>
        {
            using var data = new MemoryStream();
            await r.Body.CopyToAsync(data);
            S.Files[name] = (data.ToArray(), r.ContentType ?? "application/octet-stream");
            return S.J(new JsonObject { ["url"] = S.Base(r) + FB + "/storage/" + name });
        });
        app.MapGet(FB + "/storage/{**name}", (string name) => S.Files.TryGetValue(name, out var f) ? Results.Bytes(f.Data, f.Type) : Results.NotFound());
        app.MapPost(FB + "/auth/signin", async (HttpRequest r) =>
            S.Account(Identity.Read(S.Str((await S.Body(r))?["token"]))) is JsonObject acc ? S.J(new JsonObject { ["uid"] = SignIn(acc) }) : Results.Unauthorized());
        app.MapPost("/apimanagement.example/peopleatcoor/update", async (HttpRequest r) =>
            await S.Body(r) is JsonObject update ? Results.Text(PostUpdate(update)) : Results.BadRequest());
    }

    public static JsonNode Get(string path)
    {
        JsonNode node = Root;
        foreach (var seg in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            node = node is JsonObject o ? o[seg] : node is JsonArray a && int.TryParse(seg, out var i) && i < a.Count ? a[i] : null;
        }
        return node;
    }

    /// <summary>Sets the node at a path, creating parents; null removes it and any parents left empty.</summary>
    public static void Set(string path, JsonNode value)
    {
        var segs = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        value = value?.Parent == null ? value : value.DeepClone();
        if (segs.Length == 0)
        {
            S.Seed["store"] = value as JsonObject ?? new JsonObject();
            return;
        }
        var chain = new List<JsonObject> { Root };
        for (var i = 0; i < segs.Length - 1; i++)
        {
            if (chain[i][segs[i]] is not JsonObject next)
            {
                if (value == null)
                {
                    return;
                }
                chain[i][segs[i]] = next = new JsonObject();
            }
            chain.Add(next);
        }
        if (value != null)
        {
            chain[^1][segs[^1]] = value;
            return;
        }
        chain[^1].Remove(segs[^1]);
        for (var i = chain.Count - 1; i > 0 && chain[i].Count == 0; i--)
        {
            chain[i - 1].Remove(segs[i - 1]);
        }
    }

    /// <summary>
    /// Firebase push IDs are 20 characters of timestamp and random characters. This stub gives "-"
    /// plus at least eleven hex digits of milliseconds and an eight-digit hex counter, which still
    /// sort in creation order.
    /// </summary>
    static string PushId()
    {
        lastMs = Math.Max(lastMs + 1, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        return "-" + lastMs.ToString("x11") + (++seq).ToString("x8");
    }

    /// <summary>The store user id of an account: its directory user's fbId (given on first sign-in), with a user node in the tree.</summary>
    static string SignIn(JsonObject acc)
    {
        var idStoreId = S.Str(acc["idStoreId"]);
        var user = S.User(idStoreId);
        var uid = S.Str(user?["fbId"]) ?? "fb-" + (idStoreId ?? S.Str(acc["sub"]).Replace('|', '-'));
        if (user != null)
        {
            user["fbId"] = uid;
        }
        if (Get("users/" + uid) == null)
        {
            var reports = Api.Reports(idStoreId).ToList();
            Set("users/" + uid, new JsonObject
            {
                ["id"] = uid, ["idStoreObjectId"] = idStoreId, ["country"] = "se", ["isManager"] = reports.Count > 0,
                ["isGrandParent"] = reports.Any(u => Api.Reports(S.Str(u["id"])).Any())
            });
        }
        return uid;
    }

    /// <summary>Stores an update (UpdateDataTranserObject) for the author and every shareTo recipient and puts it in their feeds.</summary>
    static string PostUpdate(JsonObject b)
    {
        var author = S.Str(b["idStoreAuthorId"]);
        var recipients = (b["shareTo"] as JsonObject)?.Where(kv => S.Str(kv.Value) == "true").Select(kv => kv.Key).ToList() ?? new();
        if (author != null && !recipients.Contains(author))
        {
            recipients.Insert(0, author);
        }
        var id = PushId();
        var created = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var media = S.Str(b["updateMediaUrl"]);
        var update = new JsonObject
        {
            ["id"] = id, ["mainText"] = S.Str(b["mainText"] ?? b["updateMainText"]), ["created"] = created, ["authorName"] = S.Str(b["authorName"]), ["userId"] = author,
            ["firebaseUserId"] = S.Str(b["firebaseUserId"]), ["numberOfRecipients"] = recipients.Count, ["recipients"] = S.A(recipients.ToArray())
        };
        if (media != null)
        {
            update[S.Str(b["mediaIsImage"]) == "true" ? "firebaseImage" : "firebaseVideo"] = media;
        }
        Set("updates/" + id, update);
        foreach (var rid in recipients)
        {
            var fb = S.Str(S.User(rid)?["fbId"]) ?? (rid == author ? S.Str(b["firebaseUserId"]) : null);
            if (fb != null)
            {
                Set($"users/{fb}/updates/{id}", new JsonObject { ["id"] = id, ["created"] = created, ["deleted"] = false });
            }
        }
        return id;
    }
}
