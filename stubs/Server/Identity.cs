// The replacement backend: sign-in stand-in. OpenID Connect discovery, JWKS, authorize (signs in the seed's chosen account
// without a form), token (authorization_code with PKCE, refresh_token; RS256 JWTs), userinfo and logout, under any issuer path
// (e.g. /identity.example/...): the issuer is the server's address plus the path before the endpoint's own suffix.
// The claims put into the tokens are each seed account's "claims" object (plus iss/sub/aud/iat/exp/nonce): adjust names there.
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

static class Identity
{
    static readonly RSA Key = RSA.Create(2048);
    const string Kid = "replacement-1";
    static readonly Dictionary<string, JsonObject> Codes = new(), Refresh = new();
    static readonly string[] Suffixes = { "/.well-known/openid-configuration", "/.well-known/jwks.json", "/authorize", "/oauth/token", "/userinfo", "/v2/logout" };

    public static void Map(WebApplication app) => app.Use(async (ctx, next) =>
    {
        var path = ctx.Request.Path.Value ?? "";
        var suffix = Suffixes.FirstOrDefault(s => path.EndsWith(s, StringComparison.OrdinalIgnoreCase));
        if (suffix == null)
        {
            await next();
            return;
        }
        var issuer = S.Base(ctx.Request) + path[..^suffix.Length] + "/";
        await (await Handle(ctx.Request, suffix, issuer)).ExecuteAsync(ctx);
    });

    static async Task<IResult> Handle(HttpRequest r, string suffix, string issuer)
    {
        var q = r.Query;
        switch (suffix)
        {
            case "/.well-known/openid-configuration":
                return S.J(new JsonObject
                {
                    ["issuer"] = issuer, ["authorization_endpoint"] = issuer + "authorize", ["token_endpoint"] = issuer + "oauth/token",
                    ["userinfo_endpoint"] = issuer + "userinfo", ["end_session_endpoint"] = issuer + "v2/logout", ["jwks_uri"] = issuer + ".well-known/jwks.json",
                    ["response_types_supported"] = S.A("code"), ["subject_types_supported"] = S.A("public"), ["id_token_signing_alg_values_supported"] = S.A("RS256"),
                    ["code_challenge_methods_supported"] = S.A("S256", "plain")
                });
            case "/.well-known/jwks.json":
                var p = Key.ExportParameters(false);
                return S.J(new JsonObject { ["keys"] = new JsonArray(new JsonObject { ["kty"] = "RSA", ["use"] = "sig", ["alg"] = "RS256", ["kid"] = Kid, ["n"] = B64(p.Modulus), ["e"] = B64(p.Exponent) }) });
            case "/authorize":
                string redirect = q["redirect_uri"], hint = q["login_hint"];
                if (string.IsNullOrEmpty(redirect) || string.IsNullOrEmpty(q["client_id"]) || q["response_type"] != "code")
                {
                    return Results.BadRequest("client_id, redirect_uri and response_type=code are required");
                }
                var acc = S.Accounts().FirstOrDefault(a => hint != null && (S.Str(a["sub"]) == hint || S.Str(a["claims"]?["email"]) == hint)) ?? S.Account(S.Str(S.Seed["signedInAccount"]));
                var code = Random();
                // An issued code stays usable until it is redeemed and never expires, whereas RFC
                // 6749 expects authorization codes to be short-lived.
                Codes[code] = new JsonObject(q.Select(kv => KeyValuePair.Create(kv.Key, (JsonNode)kv.Value.ToString()))) { ["sub"] = S.Str(acc?["sub"]) };
                return Results.Redirect(redirect + (redirect.Contains('?') ? "&" : "?") + "code=" + code + (q.ContainsKey("state") ? "&state=" + Uri.EscapeDataString(q["state"]) : ""));
            case "/oauth/token":
                // No client secret or other client authentication is checked, and client_id is
                // compared only when the request sends it.
                var f = r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty;
                string grant = f["grant_type"], token = f.ContainsKey("code") ? f["code"] : f["refresh_token"];
                JsonObject g = null;
                if (grant == "authorization_code" && token != null && Codes.Remove(token, out g))
                {
                    string verifier = f["code_verifier"], challenge = S.Str(g["code_challenge"]);
                    var pkceOk = challenge == null || verifier != null && (S.Str(g["code_challenge_method"]) == "plain" ? verifier == challenge : B64(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))) == challenge);
                    if (S.Str(g["redirect_uri"]) != f["redirect_uri"] || !pkceOk || f.ContainsKey("client_id") && S.Str(g["client_id"]) != f["client_id"])
                    {
                        g = null;
                    }
                }
                else if (grant == "refresh_token" && token != null && Refresh.TryGetValue(token, out var old))
                {
                    g = (JsonObject)old.DeepClone();
                    g.Remove("nonce");
                }
                // Every failure answers invalid_grant, including an unknown grant_type, for which
                // RFC 6749 defines unsupported_grant_type.
                return g == null || S.Account(S.Str(g["sub"])) == null ? S.J(new JsonObject { ["error"] = "invalid_grant" }, 400) : Issue(g, issuer);
            case "/userinfo":
                var user = S.Account(Read(S.BearerToken(r)));
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                var info = (JsonObject)user["claims"].DeepClone();
                info["sub"] = user["sub"].DeepClone();
                // updated_at is sent as an ISO 8601 string of the current time, while OpenID
                // Connect defines it as a number of seconds since the Unix epoch.
                info["updated_at"] = DateTime.UtcNow.ToString("o");
                return S.J(info);
            default:
                string back = q.ContainsKey("post_logout_redirect_uri") ? q["post_logout_redirect_uri"] : q["returnTo"];
                return string.IsNullOrEmpty(back) ? Results.Text("Signed out")
                    : Results.Redirect(back + (q.ContainsKey("state") ? (back.Contains('?') ? "&" : "?") + "state=" + Uri.EscapeDataString(q["state"]) : ""));
        }
    }

    /// <summary>Answers a token request for the grant g (the authorize parameters and sub).</summary>
    static IResult Issue(JsonObject g, string issuer)
    {
        var acc = S.Account(S.Str(g["sub"]));
        string clientId = S.Str(g["client_id"]), scope = S.Str(g["scope"]) ?? "openid";
        var access = Token(acc, S.Str(g["audience"]) ?? clientId, issuer, ("azp", clientId), ("scope", scope));
        var id = Token(acc, clientId, issuer, ("nonce", S.Str(g["nonce"])), ("at_hash", B64(SHA256.HashData(Encoding.ASCII.GetBytes(access))[..16])));
        var refresh = Random();
        Refresh[refresh] = g;
        return S.J(new JsonObject
        {
            ["access_token"] = access, ["id_token"] = id, ["refresh_token"] = refresh, ["token_type"] = "Bearer",
            ["expires_in"] = S.Long(S.Seed["tokenLifetime"]) ?? 3600, ["scope"] = scope
        });
    }

    /// <summary>A signed JWT for the account: its seed claims plus the standard ones and the non-null extras.</summary>
    public static string Token(JsonObject acc, string audience, string issuer, params (string Key, string Value)[] extra)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var claims = (JsonObject)acc["claims"].DeepClone();
        claims["iss"] = issuer;
        claims["sub"] = S.Str(acc["sub"]);
        claims["aud"] = audience;
        claims["iat"] = now;
        // auth_time is set to the issue time on every token, including tokens issued from a
        // refresh, whereas OpenID Connect Core keeps the original sign-in time in refreshed ID
        // tokens.
        claims["auth_time"] = now;
        claims["exp"] = now + (S.Long(S.Seed["tokenLifetime"]) ?? 3600);
        foreach (var (k, v) in extra.Where(e => e.Value != null))
        {
            claims[k] = v;
        }
        var body = B64(Encoding.UTF8.GetBytes($"{{\"alg\":\"RS256\",\"typ\":\"JWT\",\"kid\":\"{Kid}\"}}")) + "." + B64(Encoding.UTF8.GetBytes(claims.ToJsonString()));
        return body + "." + B64(Key.SignData(Encoding.ASCII.GetBytes(body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
    }

    /// <summary>The claims of a token this server issued, or null when it is missing, malformed, forged or expired.</summary>
    public static JsonObject Read(string token)
    {
        try
        {
            var parts = token.Split('.');
            if (!Key.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), Base64Url.DecodeFromChars(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
            {
                return null;
            }
            var claims = JsonNode.Parse(Base64Url.DecodeFromChars(parts[1])).AsObject();
            return S.Long(claims["exp"]) > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? claims : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    static string B64(byte[] data) => Base64Url.EncodeToString(data);

    static string Random() => B64(RandomNumberGenerator.GetBytes(24));
}
