// The replacement backend: the REST services' own work (meeting rooms, service requests, user settings, users directory,
// charger status, bike service) over the kept state in S.Seed.
using System.Globalization;
using System.Text.Json.Nodes;

static class Api
{
    static DateTime Utc(JsonNode n) => DateTime.Parse(S.Str(n), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal);

    static string Local(DateTime utc, string format = "yyyy-MM-ddTHH:mm:ss") => utc.ToLocalTime().ToString(format);

    /// <summary>MeetingRooms of a site (all rooms when the site is unknown or not sent), with their booking state as of now.</summary>
    public static JsonObject Rooms(string site)
    {
        var now = DateTime.UtcNow;
        var all = S.Arr("rooms").Cast<JsonObject>().ToList();
        var rooms = all.Where(r => site != null && site.Equals(S.Str(r["Site"]), StringComparison.OrdinalIgnoreCase)).ToList();
        return new JsonObject { ["CanBook"] = true, ["Rooms"] = S.A((rooms.Count > 0 ? rooms : all).Select(r =>
        {
            var bookings = r["Bookings"].AsArray().Select(b => (Start: Utc(b["Start"]), End: Utc(b["End"]), B: b)).Where(b => b.End > now).OrderBy(b => b.Start).ToList();
            var current = bookings.Where(b => b.Start <= now.AddMinutes(1)).Select(b => (DateTime?)b.End).FirstOrDefault();
            var next = bookings.Where(b => b.Start > now).Select(b => (DateTime?)b.Start).FirstOrDefault();
            var o = r.DeepClone().AsObject();
            o["IsBooked"] = current != null;
            o["NextStartLocal"] = Local(next ?? DateTime.Today.AddDays(1).AddMinutes(-1).ToUniversalTime());
            o["FreeUntil"] = current == null && next != null ? ((int)(next.Value - now).TotalMinutes).ToString() : "";
            o["ExtraText"] = current != null ? "Booked until " + Local(current.Value, "HH:mm") : "";
            o["Bookings"] = S.A(bookings.Select(b => new JsonObject
            {
                ["Id"] = S.Str(b.B["Id"]), ["Title"] = S.Str(b.B["Title"]), ["Start"] = b.Start.ToString("o"), ["StartLocal"] = Local(b.Start),
                ["End"] = b.End.ToString("o"), ["StartTimeString"] = Local(b.Start, "HH:mm"), ["EndTimeString"] = Local(b.End, "HH:mm")
            }));
            return o;
        })) };
    }

    /// <summary>Books a room (BookingRequest) and answers its id; an overlap or an unbookable room gets 409.</summary>
    public static IResult Book(JsonObject req, string caller)
    {
        var room = S.Find(S.Arr("rooms"), "Id", S.Str(req?["RoomId"]));
        if (room == null)
        {
            return S.J("Unknown room", 404);
        }
        DateTime start = Utc(req["StartDate"]), end = Utc(req["EndDate"]);
        var bookings = room["Bookings"].AsArray();
        if (end <= start || S.Str(room["Bookable"]) == "false" || bookings.Any(b => Utc(b["Start"]) < end && start < Utc(b["End"])))
        {
            return S.J("The room is already booked at that time", 409);
        }
        var id = "bk-" + Guid.NewGuid().ToString("N")[..8];
        bookings.Add(new JsonObject { ["Id"] = id, ["Title"] = S.Str(req["Title"]) ?? "", ["Start"] = start.ToString("o"), ["End"] = end.ToString("o"), ["BookedBy"] = caller });
        return S.J(id);
    }

    /// <summary>ServiceRequestsEntity: one page (10 a page) of the open and of the closed requests.</summary>
    public static JsonObject ServiceRequests(int page)
    {
        var names = new[] { "TickedId:TicketId", "Status:Status", "Description:Description", "DescriptionLongDescription:LongDescription",
            "ReportedByUsername:ReportedByName", "ReportDate:ReportDate", "ChangeDate:ChangeDate", "StatusDate:StatusDate" }.Select(n => n.Split(':'));
        var all = S.Arr("serviceRequests");
        var open = all.Where(x => S.Str(x["Closed"]) != "true").ToList();
        var closed = all.Except(open).ToList();
        JsonArray Page(List<JsonNode> list) => S.A(list.Skip(page * 10).Take(10).Select(x => new JsonObject(names.Select(n => KeyValuePair.Create(n[0], x[n[1]]?.DeepClone())))));
        return new JsonObject
        {
            ["IsMoreOpenServiceReuest"] = open.Count > (page + 1) * 10, ["IsMoreCloseServiceReuest"] = closed.Count > (page + 1) * 10,
            ["CurrentOpenPageNumber"] = page, ["CurrentClosedPageNumber"] = page, ["OpenServiceReuests"] = Page(open), ["ClosedServiceReuests"] = Page(closed)
        };
    }

    /// <summary>The fault form for a place (any place when none is given): a report link per kind of fault, and the service desk's mail and phone.</summary>
    public static IResult FaultForm(string place)
    {
        var form = S.Seed["faultForm"];
        var name = place == null ? "any place" : S.Str(form["places"][place]);
        string Q(string v) => Uri.EscapeDataString(v ?? "");
        var links = string.Concat(form["kinds"].AsArray().Select(k => $"<li><a href=\"fault/report?what={Q(S.Str(k))}&place={Q(place)}\">Report: {S.Str(k)}</a></li>"));
        return name == null ? Results.Content("<html><head><title>Unknown place</title></head><body><p>This QR code is not a place.</p></body></html>", "text/html", null, 404)
            : Results.Content($"<html><head><title>Fault report</title></head><body><h1>Report a fault at {name}</h1><ul>{links}</ul>"
                + $"<p><a href=\"mailto:{S.Str(form["mail"])}\">Mail the service desk</a> <a href=\"tel:{S.Str(form["phone"])}\">Call the service desk</a></p></body></html>", "text/html");
    }

    /// <summary>A report sent with the fault form: kept as the newest open service request.</summary>
    public static IResult FaultReport(string place, string what)
    {
        var list = S.Arr("serviceRequests");
        var (id, now) = ("SR-" + (1001 + list.Count), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
        list.Insert(0, new JsonObject
        {
            ["TicketId"] = id, ["Status"] = "NEW", ["Description"] = what, ["LongDescription"] = "Reported with the fault form" + (string.IsNullOrEmpty(place) ? "" : " at " + place),
            ["ReportDate"] = now, ["ChangeDate"] = now, ["StatusDate"] = now, ["ReportedByName"] = "Fault form", ["Location"] = place, ["Closed"] = false, ["Comments"] = new JsonArray()
        });
        return Results.Content($"<html><head><title>Thank you</title></head><body><p>Your report {id} is registered.</p></body></html>", "text/html");
    }

    /// <summary>The caller's kept UserSettings, made with defaults on first use.</summary>
    public static JsonObject Settings(string caller) => S.Seed["userSettings"][caller] as JsonObject ?? (JsonObject)(S.Seed["userSettings"][caller] = new JsonObject
    {
        ["Id"] = caller, ["SelectedSiteCode"] = null, ["UpdateNotification"] = true, ["NewsNotification"] = true, ["CommentNotification"] = true, ["BirthdayNotification"] = false
    });

    public static IEnumerable<JsonObject> Reports(string id) => S.Arr("directory").Cast<JsonObject>().Where(u => id != null && S.Str(u["mgrId"]) == id);

    public static IEnumerable<JsonObject> Below(string id) => Reports(id).SelectMany(u => Below(S.Str(u["id"])).Prepend(u));

    /// <summary>IdStoreUser with its direct reports (each with theirs) as nodes.</summary>
    public static JsonNode Tree(JsonObject u)
    {
        var o = u.DeepClone().AsObject();
        o["nodes"] = S.A(Reports(S.Str(u["id"])).Select(Tree));
        return o;
    }

    /// <summary>Manager, peers and the manager's dashed team members (kept in the store by the app).</summary>
    public static IEnumerable<string> SharePeers(string id)
    {
        var mgr = S.User(S.Str(S.User(id)?["mgrId"]));
        var dashed = (Store.Get("users/" + S.Str(mgr?["fbId"]) + "/dashedTeamMembers") as JsonObject)?.Select(d => S.Str(d.Value["idStoreObjectId"] ?? d.Value["IdStoreObjectId"]));
        return mgr == null ? [] : Reports(S.Str(mgr["id"])).Select(u => S.Str(u["id"])).Where(u => u != id).Prepend(S.Str(mgr["id"])).Concat(dashed ?? []).Where(u => u != null).Distinct();
    }

    public static JsonNode Charger(string guid)
    {
        var n = S.Seed["chargers"].AsObject().Select(c => c.Key).ToList().IndexOf(guid) + 1;
        var plugged = S.Str(S.Seed["chargers"][guid]) == "true";
        return new JsonObject
        {
            ["ChargerId"] = "CH" + n, ["PartnerId"] = "1", ["SiteId"] = S.Str(S.Seed["chargerSite"]), ["StationGuid"] = guid, ["ChargerNumber"] = n.ToString(),
            ["Status"] = plugged ? "Charging" : "Available", ["IsPlugged"] = plugged
        };
    }

    /// <summary>Bike service API: listalediga (free slots after today), boka (book a place), avboka (cancel, until two days before).</summary>
    public static IResult Bike(string fn, IQueryCollection q)
    {
        fn = fn.ToLowerInvariant();
        var slots = S.Arr("bikeSlots");
        var bookings = S.Seed["bikeBookings"].AsObject();
        var error = (string message, string code) => S.J(new JsonObject { ["status"] = "error", ["error"] = message, ["errorcode"] = code });
        bool Open(JsonNode s) => string.CompareOrdinal(S.Str(s?["datum"]), DateTime.Today.ToString("yyyy-MM-dd")) > 0;
        var slot = S.Find(slots, "Id", fn == "avboka" ? S.Str(bookings[q["bokningsid"].ToString()]?["id"]) : q["id"]);
        switch (fn)
        {
            case "listalediga":
                return S.J(new JsonObject { ["status"] = "success", ["data"] = new JsonObject { ["posts"] = S.A(slots.Where(s => Open(s) && S.Long(s["bokade"]) < S.Long(s["platser"]))) } });
            case "boka" when !Open(slot):
                return error("No such slot", "3");
            case "boka" when S.Long(slot["bokade"]) >= S.Long(slot["platser"]):
                return error("The slot is fully booked", "4");
            case "boka" when string.IsNullOrEmpty(q["namn"]) || string.IsNullOrEmpty(q["epost"]):
                return error("Name and e-mail are required", "2");
            case "boka":
                slot["bokade"] = (S.Long(slot["bokade"]) + 1).ToString();
                var id = "b" + Guid.NewGuid().ToString("N")[..8];
                bookings[id] = new JsonObject(new[] { "id", "namn", "mobil", "epost", "foretag", "cykel", "extra" }.Select(k => KeyValuePair.Create(k, (JsonNode)q[k].ToString())));
                return S.J(new JsonObject { ["status"] = "success", ["bokningsid"] = id });
            case "avboka" when slot == null:
                return error("No such booking", "7");
            case "avboka" when string.CompareOrdinal(S.Str(slot["datum"]), DateTime.Today.AddDays(1).ToString("yyyy-MM-dd")) <= 0:
                return error("Too late to cancel", "8");
            case "avboka":
                slot["bokade"] = (S.Long(slot["bokade"]) - 1).ToString();
                bookings.Remove(q["bokningsid"]);
                return S.J(new JsonObject { ["status"] = "success" });
        }
        return Results.NotFound();
    }
}
