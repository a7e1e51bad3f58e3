// Part of the device stand-in (no Android type): the shown pages as lines of text, each line knowing what a tap
// on it or typing into it does, as a phone's screen and touch screen would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using FormsPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace Android
{
    internal sealed class Screen
    {
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> ItemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static string input = "";
        readonly List<Line> lines = new List<Line>();
        readonly Content.Context context;
        IReadOnlyList<Page> pages;
        string row = "";
        string lastText;

        Screen(Content.Context context)
        {
            this.context = context;
        }

        public override string ToString() => string.Join(Environment.NewLine, lines.Where(l => !string.IsNullOrWhiteSpace(l.Text)).Select(l => l.Text));

        /// <summary>
        /// Reads the screen (on the main thread): updates the platform, creates renderers, collects the lines.
        /// </summary>
        public static Screen Capture(Content.Context context)
        {
            var screen = new Screen(context);
            if (!(context is FormsAppCompatActivity))
            {
                screen.pages = new Page[0];
                screen.Add(context == null ? "(home screen)" : "== " + context.GetType().Name + " ==");
                screen.Native((context as App.Activity)?.ContentView, false);
                return screen;
            }

            screen.pages = FormsPlatform.Update();
            if (screen.pages.Count == 0)
            {
                screen.Add("(no page)");
                return screen;
            }

            screen.Header();
            if (screen.pages.Last() is ContentPage content)
            {
                screen.Walk(content.Content, null);
            }

            screen.Dialogs();
            foreach (var dialog in App.Dialog.Shown.ToList())
            {
                screen.Add("+-- dialog --", dialog: true);
                dialog.Content.ForEach(v => screen.Native(v, true));
            }

            return screen;
        }

        /// <summary>
        /// Taps the line named text (exactly, else containing it; lines that do something first). Returns what was
        /// tapped, or null when no line has that text.
        /// </summary>
        public string Tap(string text)
        {
            var line = Find(text, l => l.Name != null);
            if (line == null)
            {
                return null;
            }

            if (line.Tap == null)
            {
                return line.Name + " (nothing happens)";
            }

            if (line.Element != null)
            {
                Touch(line.Element);
            }

            line.Tap();
            return line.Name;
        }

        /// <summary>
        /// Types text into the field named field (placeholder, title or x:Name). Returns false when there is none.
        /// </summary>
        public bool Type(string field, string text)
        {
            var line = Find(field, l => l.Type != null);
            if (line == null)
            {
                var named = pages.Select(p => NameScope.GetNameScope(p)?.FindByName(field)).OfType<Element>().FirstOrDefault();
                line = lines.FirstOrDefault(l => l.Type != null && l.Element == named && named != null);
            }

            line?.Type(text);
            return line != null;
        }

        Line Find(string text, Func<Line, bool> candidate)
        {
            var open = lines.Any(l => l.Dialog);
            var all = lines.Where(l => candidate(l) && (!open || l.Dialog)).ToList();
            var t = text.Trim();
            // A switch or check box is named after the label before it: its name taps it, not that label.
            return all.FirstOrDefault(l => l.Tap != null && (l.Element is Switch || l.Element is CheckBox) && Is(l.Name, t))
                ?? all.FirstOrDefault(l => l.Tap != null && Is(l.Name, t)) ?? all.FirstOrDefault(l => Is(l.Name, t))
                ?? all.FirstOrDefault(l => l.Tap != null && Has(l.Name, t)) ?? all.FirstOrDefault(l => Has(l.Name, t));
        }

        static bool Is(string name, string text) => string.Equals(name?.Trim(), text, StringComparison.OrdinalIgnoreCase);

        static bool Has(string name, string text) => name?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// A touch passes the scroll views and layouts around the element first (their renderers may intercept).
        /// </summary>
        static void Touch(Element element)
        {
            // Each ancestor is offered only a Down event, walking outward from the element to the
            // root, and whatever OnInterceptTouchEvent returns is dropped, so the tap always goes
            // on to the element. On Android a touch is dispatched from the root inward, is
            // followed by an Up, and an ancestor that intercepts it takes the rest of the gesture
            // away from the child.
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement ve && FormsPlatform.GetRenderer(ve) is Views.ViewGroup group)
                {
                    group.OnInterceptTouchEvent(new Views.MotionEvent(Views.MotionEventActions.Down));
                }
            }
        }

        void Header()
        {
            var leaf = pages.Last();
            var back = pages.OfType<NavigationPage>().Any(n => n.Navigation.NavigationStack.Count > 1) ? "< " : "";
            Add(back + "== " + (leaf.Title ?? pages.Select(p => p.Title).LastOrDefault(t => t != null) ?? leaf.GetType().Name) + " ==");
            foreach (var tabs in pages.OfType<MultiPage<Page>>())
            {
                Add("tabs: " + string.Join(" | ", tabs.Children.Select(p => p == tabs.CurrentPage ? "[" + p.Title + "]" : p.Title)));
                foreach (var tab in tabs.Children)
                {
                    Target(tab.Title, () => tabs.CurrentPage = tab);
                }
            }

            var items = pages.SelectMany(p => p.ToolbarItems).ToList();
            if (items.Count > 0)
            {
                Add("toolbar: " + string.Join(" ", items.Select(i => "[" + i.Text + "]")));
                items.ForEach(i => Target(i.Text, () => ((IMenuItemController)i).Activate()));
            }

            if (pages.Any(p => p.IsBusy))
            {
                Add("(busy)");
            }
        }

        void Dialogs()
        {
            foreach (var dialog in FormsPlatform.Dialogs.ToList())
            {
                Action<Action> close = done =>
                {
                    FormsPlatform.Dialogs.Remove(dialog);
                    done();
                    input = "";
                };
                switch (dialog)
                {
                    case AlertArguments alert:
                        Add("+-- " + alert.Title + " --", dialog: true);
                        Add(alert.Message, dialog: true);
                        Add("[ " + alert.Accept + " ]" + (alert.Cancel == null ? "" : "  [ " + alert.Cancel + " ]"), dialog: true);
                        Target(alert.Accept, () => close(() => alert.SetResult(true)), true);
                        Target(alert.Cancel, () => close(() => alert.SetResult(false)), true);
                        break;
                    case ActionSheetArguments sheet:
                        Add("+-- " + sheet.Title + " --", dialog: true);
                        foreach (var button in new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Cancel }).Where(b => b != null))
                        {
                            Add("[ " + button + " ]", button, () => close(() => sheet.SetResult(button)), dialog: true);
                        }

                        break;
                    case PromptArguments prompt:
                        Add("+-- " + prompt.Title + " --", dialog: true);
                        Add(prompt.Message, dialog: true);
                        Add("{" + (prompt.Placeholder ?? "answer") + ": " + input + "}", prompt.Placeholder ?? "answer", dialog: true).Type = t => input = t;
                        Add("[ " + prompt.Accept + " ]  [ " + prompt.Cancel + " ]", dialog: true);
                        Target(prompt.Accept, () => close(() => prompt.SetResult(input)), true);
                        Target(prompt.Cancel, () => close(() => prompt.SetResult(null)), true);
                        break;
                }
            }
        }

        /// <summary>
        /// Cancels the top dialog (the back button); false when none is open.
        /// </summary>
        public static bool CancelDialog()
        {
            if (App.Dialog.Shown.LastOrDefault() is App.Dialog shown)
            {
                shown.OnBackPressed();
                return true;
            }

            var dialog = FormsPlatform.Dialogs.LastOrDefault();
            if (dialog == null)
            {
                return false;
            }

            FormsPlatform.Dialogs.Remove(dialog);
            (dialog as AlertArguments)?.SetResult(false);
            (dialog as ActionSheetArguments)?.SetResult((dialog as ActionSheetArguments).Cancel);
            (dialog as PromptArguments)?.SetResult(null);
            return true;
        }

        void Walk(Element element, Action tap)
        {
            if (element == null || element is VisualElement v && !v.IsVisible)
            {
                return;
            }

            if (element is VisualElement visual)
            {
                FormsPlatform.CreateRendererWithContext(visual, context);
            }

            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is var taps && taps.Count > 0)
            {
                tap = () => taps.ForEach(t => t.SendTapped(view));
            }

            switch (element)
            {
                case Label label:
                    lastText = label.FormattedText?.ToString() ?? label.Text;
                    Add(label.FormattedText?.ToString() ?? label.Text, tap: tap, element: label);
                    // A span with a tap of its own (a link in the text) is tapped by its text.
                    foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? new Span[0])
                    {
                        Target(span.Text, () => span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(t => t.SendTapped(label)));
                    }

                    return;
                case Button button:
                    Add("[ " + button.Text + " ]", button.Text, button.IsEnabled ? () => ((IButtonController)button).SendClicked() : (Action)null, element: button);
                    return;
                case ImageButton image:
                    Add("[ " + Named(image) + " ]", Named(image), image.IsEnabled ? () => ((IButtonController)image).SendClicked() : (Action)null, element: image);
                    return;
                case Image image:
                    if (image.Source != null && image.GetType().GetProperty("BarcodeValue")?.GetValue(image) is string code)
                    {
                        Add("<barcode: " + code + ">");
                    }

                    if (tap != null && image.GestureRecognizers.Count > 0)
                    {
                        Add("[ " + Named(image) + " ]", Named(image), tap, element: image);
                    }

                    return;
                case InputView input:
                    var placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder ?? Named(input);
                    var shown = input is Entry entry && entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : input.Text;
                    Add("{" + placeholder + ": " + shown + "}", placeholder, () => input.Focus(), element: input).Type = t =>
                    {
                        input.Text = t;
                        (input as IEntryController)?.SendCompleted();
                        (input as ISearchBarController)?.OnSearchButtonPressed();
                    };
                    return;
                case Switch toggle:
                    Add((toggle.IsToggled ? "(on) " : "(off) ") + Toggle(toggle), Toggle(toggle), () => toggle.IsToggled = !toggle.IsToggled, element: toggle);
                    return;
                case CheckBox check:
                    Add((check.IsChecked ? "[x] " : "[ ] ") + Toggle(check), Toggle(check), () => check.IsChecked = !check.IsChecked, element: check);
                    return;
                case RadioButton radio:
                    Add((radio.IsChecked ? "(o) " : "( ) ") + radio.Content, radio.Content?.ToString(), () => radio.IsChecked = true, element: radio);
                    return;
                case Picker picker:
                    Add("{" + (picker.Title ?? Named(picker)) + ": " + picker.SelectedItem + "} of " + string.Join(", ", picker.Items), picker.Title ?? Named(picker), null, element: picker).Type =
                        t => picker.SelectedIndex = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => Is(i, t)));
                    return;
                case DatePicker date:
                    Add("{date: " + date.Date.ToString("yyyy-MM-dd") + "}", "date", null, element: date).Type = t => date.Date = DateTime.Parse(t);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                    {
                        Add("(busy)");
                    }

                    return;
                case WebView web:
                    var control = (FormsPlatform.GetRenderer(web) as WebViewRenderer)?.Control;
                    var page = control?.Url?.StartsWith("data:") == true ? " | " + System.Text.RegularExpressions.Regex.Replace(control.Html ?? "", "<[^>]*>", " ").Trim() : "";
                    Add("<web: " + (control?.Title ?? (web.Source as UrlWebViewSource)?.Url) + page + ">");
                    if (web.Source is HtmlWebViewSource && control?.Html != null)
                    {
                        // A page of the app's own HTML shows its text.
                        Add(System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(control.Html, "<[^>]*>", " ")).Trim());
                    }

                    if (control?.Url?.StartsWith("http") == true && control.Html != null)
                    {
                        // A loaded web page shows its text, then its links, each touched by "tap <its text>".
                        var body = System.Text.RegularExpressions.Regex.Replace(control.Html, "(?s)<head.*?</head>|<[^>]*>", " ");
                        Add(System.Text.RegularExpressions.Regex.Replace(System.Net.WebUtility.HtmlDecode(body), "\\s+", " ").Trim());
                        foreach (System.Text.RegularExpressions.Match link in System.Text.RegularExpressions.Regex.Matches(control.Html, "(?si)<a [^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>"))
                        {
                            var name = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(link.Groups[2].Value, "<[^>]*>", "")).Trim();
                            Add("<link: " + name + ">", name, () => control.Click(link.Groups[1].Value));
                        }
                    }

                    return;
                case Xamarin.Forms.Maps.Map map:
                    var native = (FormsPlatform.GetRenderer(map) as Xamarin.Forms.Maps.Android.MapRenderer)?.NativeMap;
                    // Markers show the text drawn on their icon (else their title), areas their fill colour, and where the camera is.
                    var camera = native?.Camera == null ? "" : FormattableString.Invariant($" @{native.Camera.Target.Latitude},{native.Camera.Target.Longitude} z{native.Camera.Zoom}");
                    var markers = native?.Markers.Select(m => m.Options.Icon == null ? m.Options.Title : string.Join(" ", m.Options.Icon.Bitmap.Texts.Where(t => t.Any(c => c < '\ue000' || c > '\uf8ff')).Select(t => t.Trim())));
                    var areas = native?.Polygons.Count > 0 ? "; areas: " + string.Join(", ", native.Polygons.Select(p => new Graphics.Color(p.Options.FillColor))) : "";
                    Add("<map" + camera + ": " + string.Join(", ", markers ?? map.Pins.Select(p => p.Label)) + areas + ">");
                    return;
                case ListView list:
                    if (list.IsPullToRefreshEnabled)
                    {
                        // "tap pull": the pull-to-refresh gesture.
                        Target("pull", () => ((IListViewController)list).SendRefreshing());
                    }

                    Walk(((IListViewController)list).HeaderElement, tap);
                    var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    Rows(list, list.IsGroupingEnabled ? Enumerable.Range(0, rows.Count).Select(g => rows.GetGroup(g)) : new[] { rows });
                    Walk(((IListViewController)list).FooterElement, tap);
                    return;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        Add(section.Title);
                        foreach (var cell in section)
                        {
                            Cell(cell, (cell as TextCell)?.Command is ICommand c ? () => c.Execute((cell as TextCell).CommandParameter) : (Action)null);
                        }
                    }

                    return;
                case ItemsView items:
                    Items(items);
                    return;
                case RefreshView refresh when refresh.IsRefreshing:
                    Add("(refreshing)");
                    break;
                case RefreshView pulled when pulled.IsEnabled:
                    // Pulling the view down (tap "pull") starts its refresh.
                    Target("pull", () => pulled.IsRefreshing = true);
                    break;
            }

            if (!(element is Layout) && element is VisualElement ve && FormsPlatform.GetRenderer(ve) is Views.ViewGroup group && group.Children.Count > 0)
            {
                Native(group, false);
            }

            if (!(element is Layout) && element.GetType().GetProperty("Text")?.GetValue(element) is string text)
            {
                Add(text, tap: tap ?? Command(element), element: element);
            }

            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Walk(child, tap);
            }
        }

        /// <summary>
        /// The native views a renderer or a plain activity shows: videos (a player's play/pause is its controller) and
        /// image buttons (named by their image).
        /// </summary>
        void Native(Views.View view, bool dialog)
        {
            switch (view)
            {
                case Com.Google.Android.Exoplayer2.UI.PlayerView player when player.Player != null:
                    var playing = player.Player.PlayWhenReady;
                    var source = (player.Player.MediaSource as Com.Google.Android.Exoplayer2.Source.ExtractorMediaSource)?.Uri;
                    Add("<video: " + source + (playing ? " (playing)" : " (paused)") + "> [ " + (playing ? "pause" : "play") + " ]", playing ? "pause" : "play",
                        () => player.Player.PlayWhenReady = !playing, dialog: dialog);
                    break;
                case Widget.VideoView video:
                    Add("<video: " + video.VideoUri + (video.IsPlaying ? " (playing)" : "") + ">", dialog: dialog);
                    return;
                case Widget.ImageButton button:
                    Add("[ " + (button.Drawable?.Name ?? "button") + " ]", button.Drawable?.Name ?? "button", () => button.PerformClick(), dialog: dialog);
                    return;
            }

            foreach (var child in (view as Views.ViewGroup)?.Children.ToList() ?? new List<Views.View>())
            {
                Native(child, dialog);
            }
        }

        /// <summary>
        /// A command the element offers (controls of other packages: Command or ClickCommand).
        /// </summary>
        static Action Command(Element element)
        {
            var type = element.GetType();
            var command = (type.GetProperty("Command") ?? type.GetProperty("ClickCommand"))?.GetValue(element) as ICommand;
            var parameter = type.GetProperty("CommandParameter")?.GetValue(element);
            return command == null ? (Action)null : () => command.Execute(parameter);
        }

        void Rows(ListView list, IEnumerable<ITemplatedItemsList<Cell>> groups)
        {
            var g = 0;
            foreach (var group in groups)
            {
                if (list.IsGroupingEnabled && group.HeaderContent != null)
                {
                    Cell(group.HeaderContent, null);
                }

                for (var i = 0; i < group.Count; i++)
                {
                    var (gi, ii, cell) = (g, i, group[i]);
                    Cell(cell, () => ((IListViewController)list).NotifyRowTapped(gi, ii, cell));
                }

                g++;
            }
        }

        void Cell(Cell cell, Action tap)
        {
            row = "- ";
            switch (cell)
            {
                case TextCell text:
                    Add(text.Text + (string.IsNullOrEmpty(text.Detail) ? "" : " | " + text.Detail), tap: tap);
                    break;
                case SwitchCell toggle:
                    Add((toggle.On ? "(on) " : "(off) ") + toggle.Text, toggle.Text, () => toggle.On = !toggle.On);
                    break;
                case EntryCell entry:
                    Add("{" + (entry.Placeholder ?? entry.Label) + ": " + entry.Text + "}", entry.Placeholder ?? entry.Label).Type = t => entry.Text = t;
                    break;
                case ViewCell view:
                    Walk(view.View, tap);
                    break;
            }

            // The row's context actions (a long press on a phone) as buttons of their own.
            foreach (var action in cell.ContextActions)
            {
                Add("[ " + action.Text + " ]", action.Text, () => ((IMenuItemController)action).Activate());
            }

            row = "";
        }

        void Items(ItemsView items)
        {
            var list = (items.ItemsSource ?? new object[0]).Cast<object>().ToList();
            if (items is CarouselView carousel && list.Count > 0)
            {
                // A carousel shows the item at its position only.
                list = list.GetRange(Math.Min(Math.Max(carousel.Position, 0), list.Count - 1), 1);
            }

            var groups = new HashSet<object>();
            if ((items as StructuredItemsView)?.Header is View header)
            {
                header.Parent = header.Parent ?? items;
                Walk(header, null);
            }

            if (items is GroupableItemsView groupable && groupable.IsGrouped)
            {
                // A group shows its header (GroupHeaderTemplate bound to the group) before its items.
                groups.UnionWith(groupable.GroupHeaderTemplate == null ? new object[0] : list);
                list = list.SelectMany(group => (groups.Contains(group) ? new[] { group } : new object[0]).Concat((group as IEnumerable)?.Cast<object>() ?? new object[0])).ToList();
            }

            if (list.Count == 0)
            {
                if (items.EmptyView is string empty)
                {
                    Add(empty);
                }

                Walk(items.EmptyView as View, null);
                return;
            }

            var views = ItemViews.GetOrCreateValue(items);
            foreach (var item in list)
            {
                if (!views.TryGetValue(item, out var view))
                {
                    var template = groups.Contains(item) ? ((GroupableItemsView)items).GroupHeaderTemplate
                        : items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    view.Parent = items;
                    views[item] = view;
                }

                row = groups.Contains(item) ? "" : "- ";
                Walk(view, items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None && !groups.Contains(item) ? () => selectable.SelectedItem = item : (Action)null);
                row = "";
            }
        }

        string Toggle(VisualElement element) => element.AutomationId ?? lastText ?? Named(element);

        static string Named(VisualElement element) => element.AutomationId ?? element.StyleId ?? ((element as Image)?.Source as FileImageSource)?.File
            ?? ((element as ImageButton)?.Source as FileImageSource)?.File ?? element.GetType().Name.ToLowerInvariant();

        void Target(string name, Action tap, bool dialog = false)
        {
            if (name != null)
            {
                lines.Add(new Line { Name = name, Tap = tap, Dialog = dialog });
            }
        }

        Line Add(string text, string name = null, Action tap = null, Element element = null, bool dialog = false)
        {
            var line = new Line { Text = text == null ? null : row + text, Name = name ?? text, Tap = tap, Element = element, Dialog = dialog };
            if (!string.IsNullOrWhiteSpace(text))
            {
                row = row == "" ? "" : "  ";
            }

            lines.Add(line);
            return line;
        }

        sealed class Line
        {
            public string Text;
            public string Name;
            public Action Tap;
            public Action<string> Type;
            public Element Element;
            public bool Dialog;
        }
    }
}
