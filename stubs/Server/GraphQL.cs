// The replacement backend: the two GraphQL services, deliveries (graphapi.example/graph) and site configuration
// (workplaceapi.example/graphql). Queries are parsed with GraphQL-Parser; root fields are resolved over the kept state and the
// result is cut to the selection. A field argued with first/query on a list object {totalCount, items} filters and takes items.
using System.Globalization;
using System.Text.Json.Nodes;
using GraphQLParser;
using GraphQLParser.AST;

static class Gql
{
    static JsonObject D => S.Seed["deliveries"].AsObject();

    public static void Map(WebApplication app)
    {
        app.MapPost("/graphapi.example/graph", (HttpRequest r) => Run(r, (field, args) => Deliveries(field, args, S.Str(Identity.Read(S.BearerToken(r))?["email"]))));
        app.MapPost("/workplaceapi.example/graphql", (HttpRequest r) => Run(r, Site));
    }

    static async Task<IResult> Run(HttpRequest r, Func<string, JsonObject, JsonNode> root)
    {
        var body = await S.Body(r) as JsonObject;
        var query = S.Str(body?["query"]);
        var vars = body?["variables"] as JsonObject ?? new JsonObject();
        var name = S.Str(body?["operationName"]);
        try
        {
            // When operationName is missing, the first operation is taken; the GraphQL
            // specification instead requires a name when the document holds more than one
            // operation.
            var op = Parser.Parse(query).Definitions.OfType<GraphQLOperationDefinition>().First(o => name == null || o.Name?.StringValue == name);
            var data = new JsonObject();
            // Only plain fields are read: fragment spreads, inline fragments and @skip or @include
            // directives are ignored, and results are keyed by field name rather than alias,
            // unlike a server that follows the GraphQL specification.
            foreach (var f in op.SelectionSet.Selections.OfType<GraphQLField>())
            {
                data[f.Name.StringValue] = Project(root(f.Name.StringValue, Args(f, vars)), f.SelectionSet, vars);
            }
            return S.J(new JsonObject { ["data"] = data });
        }
        catch (Exception e)
        {
            return S.J(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["message"] = e.Message }) });
        }
    }

    static JsonNode Project(JsonNode v, GraphQLSelectionSet sel, JsonObject vars)
    {
        if (v == null || sel == null)
        {
            return v?.DeepClone();
        }
        if (v is JsonArray a)
        {
            return S.A(a.Select(x => Project(x, sel, vars)));
        }
        var o = new JsonObject();
        foreach (var f in sel.Selections.OfType<GraphQLField>())
        {
            var args = Args(f, vars);
            var child = (v as JsonObject)?[f.Name.StringValue];
            if (child is JsonObject list && list["items"] is JsonArray items && args.Count > 0)
            {
                var q = S.Str(args["query"]);
                var hits = items.Where(i => q == null || $"{S.Str(i["firstName"])} {S.Str(i["lastName"])}".Contains(q, StringComparison.OrdinalIgnoreCase)).ToList();
                child = new JsonObject { ["totalCount"] = hits.Count, ["items"] = S.A(hits.Take((int)(S.Long(args["first"]) ?? int.MaxValue)).Select(i => i.DeepClone())) };
            }
            // Nested fields are keyed by name too, so two aliased selections of one field
            // overwrite each other here, whereas GraphQL gives each alias its own key.
            o[f.Name.StringValue] = Project(child, f.SelectionSet, vars);
        }
        return o;
    }

    static JsonObject Args(GraphQLField f, JsonObject vars) =>
        new(f.Arguments?.Select(a => KeyValuePair.Create(a.Name.StringValue, Value(a.Value, vars))) ?? Enumerable.Empty<KeyValuePair<string, JsonNode>>());

    /// <summary>
    /// A variable that is not sent becomes null, and defaults declared in the operation's variable
    /// definitions are not applied; float, enum and null literals also become null, while GraphQL
    /// applies the defaults and passes those literals through.
    /// </summary>
    static JsonNode Value(GraphQLValue v, JsonObject vars) => v switch
    {
        GraphQLVariable x => vars[x.Name.StringValue]?.DeepClone(),
        GraphQLIntValue i => long.Parse((string)i.Value, CultureInfo.InvariantCulture),
        GraphQLStringValue s => (string)s.Value,
        GraphQLBooleanValue b => b.BoolValue,
        GraphQLListValue l => S.A(l.Values?.Select(x => Value(x, vars)) ?? Enumerable.Empty<JsonNode>()),
        GraphQLObjectValue ob => new JsonObject(ob.Fields?.Select(x => KeyValuePair.Create(x.Name.StringValue, Value(x.Value, vars))) ?? Enumerable.Empty<KeyValuePair<string, JsonNode>>()),
        _ => null
    };

    static JsonNode Site(string field, JsonObject args) => field == "site" && S.Portal(S.Str(args["siteCode"])) is JsonObject p
        ? new JsonObject { ["name"] = S.Str(p["name"]), ["code"] = S.Str(p["portalCode"]), ["modules"] = S.A(p["modules"].AsArray().Select(m => new JsonObject { ["name"] = S.Str(m["name"]), ["type"] = S.Str(m["type"]), ["metadata"] = m["metadata"]?.DeepClone() ?? new JsonArray() })) } : null;

    static bool Same(JsonNode a, JsonNode b) => a != null && b != null && S.Str(a) == S.Str(b);

    static JsonObject Find(string list, JsonNode id) => D[list].AsArray().FirstOrDefault(x => Same(x["id"], id)) as JsonObject;

    static JsonObject Items(IEnumerable<JsonNode> items)
    {
        var all = items.ToArray();
        return new JsonObject { ["totalCount"] = all.Length, ["items"] = new JsonArray(all) };
    }

    static JsonObject Pick(JsonNode n, params string[] keys) => n == null ? null : new JsonObject(keys.Select(k => KeyValuePair.Create(k, n[k]?.DeepClone())));

    static JsonObject User(JsonNode id) => Pick(Find("serviceUsers", id), "id", "firstName", "lastName", "phoneNumber", "referenceId", "status", "email");

    static JsonObject Contract(JsonNode id) => Find("contracts", id) is JsonObject c ? new JsonObject
    {
        ["id"] = c["id"].DeepClone(), ["name"] = S.Str(c["name"]), ["serviceUsers"] = Items(D["serviceUsers"].AsArray().Where(x => Same(x["contract"], c["id"])).Select(x => User(x["id"])))
    } : null;

    static JsonObject Consignment(JsonNode c, bool withNotifications)
    {
        var o = c?.DeepClone().AsObject();
        if (o != null)
        {
            o["receiverUser"] = User(c["receiverUser"]);
            o["deliveryLocation"] = Find("locations", c["deliveryLocation"])?.DeepClone();
            o["currentLocation"] = Find("locations", c["currentLocation"])?.DeepClone();
            o["notifications"] = withNotifications ? Items(D["notifications"].AsArray().Where(n => Same(n["consignment"], c["id"])).Select(n => Pick(n, "id", "status", "type", "eventDate"))) : null;
        }
        return o;
    }

    /// <summary>
    /// The signed-in viewer, by the e-mail of the access token: its own service users (none without a valid token), and the
    /// deliveries of those and of users who made one of them their substitute.
    /// </summary>
    static JsonObject Viewer(string email)
    {
        var all = D["serviceUsers"].AsArray();
        var mine = all.Where(u => email != null && email.Equals(S.Str(u["email"]), StringComparison.OrdinalIgnoreCase)).ToList();
        bool Mine(JsonNode userId) => mine.Any(m => Same(m["id"], userId) || Same(m["id"], Find("serviceUsers", userId)?["assignee"]));
        var viewer = Pick(D, "notifyByApp", "notifyByEmail");
        viewer["consignments"] = Items(D["consignments"].AsArray().Where(c => Mine(c["receiverUser"])).Select(c => Consignment(c, true)));
        viewer["notifications"] = Items(D["notifications"].AsArray().Where(n => Mine(n["serviceUser"])).Select(n =>
        {
            var o = Pick(n, "id", "type", "status", "eventDate");
            o["serviceUser"] = User(n["serviceUser"]);
            o["consignment"] = Consignment(Find("consignments", n["consignment"]), false);
            return o;
        }));
        viewer["serviceUsers"] = Items(mine.Select(u =>
        {
            var o = User(u["id"]);
            o["contract"] = Contract(u["contract"]);
            o["assignee"] = User(u["assignee"]);
            o["assigneeEndDate"] = u["assigneeEndDate"]?.DeepClone();
            o["isAssignee"] = all.Any(x => Same(x["assignee"], u["id"]));
            return o;
        }));
        return viewer;
    }

    static JsonNode Deliveries(string field, JsonObject args, string email)
    {
        var input = args["input"] as JsonObject;
        var notification = Find("notifications", input?["id"]);
        var user = Find("serviceUsers", input?["serviceUserId"]);
        switch (field)
        {
            case "viewer":
                return Viewer(email);
            case "contract":
                return Contract(args["id"]);
            case "archiveNotification" when notification != null:
                notification["status"] = "Archived";
                (Find("consignments", notification["consignment"]) ?? new JsonObject())["status"] = "Archived";
                return Pick(notification, "id");
            case "setAssignee" or "removeAssignee" when user != null:
                user["assignee"] = field == "setAssignee" ? input["assigneeId"]?.DeepClone() : null;
                user["assigneeEndDate"] = null;
                return Pick(user, "id");
            case "setAppNotifications" or "setEmailNotifications":
                D[field == "setAppNotifications" ? "notifyByApp" : "notifyByEmail"] = S.Str(input?["value"]) == "true";
                return Pick(D, "notifyByApp", "notifyByEmail");
        }
        return null;
    }
}
