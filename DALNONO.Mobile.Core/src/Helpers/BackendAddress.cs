using System;

namespace DALNONO.Mobile.Core.Helpers
{
    /// <summary>
    /// The one place where backend addresses are pointed at a replacement server. When the
    /// environment variable DALNONO_SERVER is set, scheme://host[:port]/path?q becomes
    /// $DALNONO_SERVER/host/path?q; otherwise addresses stay as written.
    /// </summary>
    public static class BackendAddress
    {
        public static string Resolve(string url)
        {
            var server = Environment.GetEnvironmentVariable("DALNONO_SERVER");
            var schemeEnd = url?.IndexOf("://", StringComparison.Ordinal) ?? -1;
            if (string.IsNullOrEmpty(server) || schemeEnd < 0)
            {
                return url;
            }
            var rest = url.Substring(schemeEnd + 3);
            var pathStart = rest.IndexOfAny(new[] { '/', '?', '#' });
            var authority = pathStart < 0 ? rest : rest.Substring(0, pathStart);
            // The user info and the port are dropped; only the host name names the backend.
            var host = authority.Substring(authority.LastIndexOf('@') + 1).Split(':')[0];
            return server.TrimEnd('/') + "/" + host + (pathStart < 0 ? string.Empty : rest.Substring(pathStart));
        }
    }
}
