// The device stand-in's program: starts the app on the stand-in phone, prints each new screen, and reads the
// touch screen from standard input: tap <text> | type <field> <text> | type "<field words>" <text> | back | quit,
// and scan <text>: the code held in front of the camera for the app's next scan; push <json>: the server sends a push
// ({portal, user, title, body, data}), and those for this phone reach the app; notification <text>: taps a posted
// notification; close: the app's activities end but the phone stays on (to open a notification from a cold start).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Reflection;
using System.Threading;
using Android;

var name = args.Length > 0 ? args[0] : "DALNONO.Mobile.Droid";
var app = File.Exists(name) ? Assembly.LoadFrom(Path.GetFullPath(name)) : Assembly.Load(name);
var ended = new ManualResetEventSlim();
var output = new object();
string shown = null;
var closing = false;
void Print(string text)
{
    lock (output)
    {
        Console.WriteLine(text);
        Console.WriteLine();
    }
}

void Show(string screen)
{
    lock (output)
    {
        if (screen != shown)
        {
            shown = screen;
            Print(screen);
        }
    }
}

Phone.OpenedSomething += what => Print("(opened " + what + ")");
var phone = Phone.Start(app);
phone.Changed += Show;
phone.Closed += () =>
{
    if (!closing)
    {
        ended.Set();
    }
};
new Thread(() =>
{
    string line;
    while (!ended.IsSet && (line = Console.ReadLine()) != null)
    {
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "tap":
                    Print("(tapped " + phone.Tap(rest) + ")");
                    break;
                case "type":
                    var quoted = rest.StartsWith("\"") && rest.IndexOf('"', 1) > 0;
                    var field = quoted ? rest.Substring(1, rest.IndexOf('"', 1) - 1) : rest.Split(' ', 2)[0];
                    var text = rest.Substring(Math.Min(rest.Length, field.Length + (quoted ? 2 : 0))).Trim();
                    phone.Type(field, text);
                    break;
                case "scan":
                    ZXing.Mobile.MobileBarcodeScanner.Camera = () => rest;
                    break;
                case "back":
                    phone.Back();
                    break;
                case "screen":
                    Print(shown = phone.Screen);
                    break;
                case "push":
                    using (var http = new HttpClient())
                    {
                        var url = Environment.GetEnvironmentVariable("DALNONO_SERVER") + "/_admin/push";
                        var sent = http.PostAsync(url, new StringContent(rest, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
                        foreach (var m in JsonNode.Parse(sent).AsArray().Where(m => (string)m["to"] == phone.PushToken))
                        {
                            phone.Push(m["data"].AsObject().ToDictionary(d => d.Key, d => d.Value?.ToString()), (string)m["title"], (string)m["body"]);
                        }
                    }

                    Print("(notifications: " + string.Join(" | ", phone.Notifications) + ")");
                    break;
                case "notification":
                    var tapped = phone.Notifications.First(n => n.ToString().Contains(rest, StringComparison.OrdinalIgnoreCase));
                    closing = false;
                    tapped.ContentIntent.Send();
                    Thread.Sleep(2000);
                    break;
                case "close":
                    closing = true;
                    phone.Quit();
                    break;
                case "quit":
                    closing = false;
                    phone.Quit();
                    ended.Set();
                    break;
                case "":
                    break;
                default:
                    Print("(tap <text> | type <field> <text> | scan <text> | push <json> | notification <text> | close | back | screen | quit)");
                    break;
            }
        }
        catch (Exception e)
        {
            Print("(" + e.Message + ")");
        }

        Thread.Sleep(300);
        if (phone.IsRunning)
        {
            Show(phone.Screen);
        }
    }

    if (phone.IsRunning)
    {
        phone.Quit();
    }

    ended.Set();
}) { IsBackground = true }.Start();
ended.Wait();
