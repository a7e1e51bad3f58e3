/*
 * Maps module ids to view types and turns a module description into a page. The map starts with
 * one built-in entry and grows through RegisterTypes, which reads ModuleAttribute ids from an
 * assembly's exported view types. Resolve finds the type through Get, creates it via the Resolver
 * and passes the module metadata to the page's view model. For some metadata it opens a URL in the
 * system browser instead and returns no page. MapIcon separately turns icon glyph strings into
 * bundled image file names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.Views;
using DALNONO.Mobile.Views.Faq;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile;

public static class ModuleMapper
{
    private static Dictionary<string, Type> modules = new Dictionary<string, Type>
    {
        { "calvalin-kista-faq", typeof(FaqView) },
    };

    public static void RegisterTypes(Assembly asm)
    {
        // Only exported types whose names end with "View" are scanned; other types are ignored
        // even if they carry ModuleAttribute.
        var exportedTypes = asm.ExportedTypes
            .Where(d => d != null && d.Name.EndsWith("View", StringComparison.InvariantCulture));
        foreach (Type item in exportedTypes)
        {
            // A type may carry several ModuleAttributes; each id maps to it.
            foreach (var attr in item.GetTypeInfo().GetCustomAttributes<ModuleAttribute>())
            {
                // The first type registered for an id wins, including the built-in entry, so a
                // duplicate id neither throws nor replaces the earlier type.
                if (!modules.ContainsKey(attr.ModuleId))
                {
                    modules.Add(attr.ModuleId, item);
                }
            }
        }
    }

    public static Page Resolve(IModuleType module, bool isTabItem = false)
    {
        // A resolved object that is not a Page becomes null through the as cast.
        Page page = Resolver.Resolve(Get(module.Type)) as Page;
        object metadata = module.GetMetadata();
        // Without metadata neither browser branch below can match, so the page is returned
        // unchanged.
        if (metadata != null)
        {
            if (page is PageWebView pageWebView)
            {
                TrackingHelper.TrackViewEvent("webview " + module.Name);
                // A web page resolved as a module is tracked under the module's name and flagged
                // as a tab item.
                pageWebView.IsTabbarItem = true;
            }

            var bindingContext = page.BindingContext;
            if (bindingContext is ITakesMetadata dataBoundViewModel)
            {
                dataBoundViewModel.LoadFromMetadata(metadata);
            }

            if (!string.IsNullOrEmpty(module.Name))
            {
                // Title is set by reflection, so any view model with a public writable Title
                // property gets the module name; other view models are skipped.
                PropertyInfo property = bindingContext?.GetType()
                    .GetProperty("Title");
                if (property != null && property.CanWrite)
                {
                    property.SetValue(bindingContext, module.Name);
                }
            }
        }

        if (metadata is JObject obj)
        {
            // For JSON metadata, only the string "true" in any letter case under
            // openPageOrUrlInExternalBrowser sends the module to the browser; for example "True"
            // matches, while a missing key or "yes" keeps the page. adduserdata must be exactly
            // "1" to pass true to UrlWithApiKey.
            if (obj.GetValue("openPageOrUrlInExternalBrowser")?
                    .ToString().Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false)
            {
                var useData = obj.GetValue("adduserdata");

                bool addUserData = false;
                if (useData != null)
                {
                    addUserData = useData.ToString() == "1";
                }

                var url = obj.GetValue("url");
                if (!string.IsNullOrEmpty(url?.ToString()))
                {
                    // The browser launch is not awaited; returning null tells the caller that no
                    // page is to be shown.
                    Browser.OpenAsync(url?.ToString().UrlWithApiKey(addUserData),
                        BrowserLaunchMode.SystemPreferred);
                    return null;
                }
            }
        }
        else if (metadata is List<ModuleMetadata> metadataList)
        {
            // List metadata uses a different key, openUrlInExternalBrowser, and takes the first
            // matching entry for each key. If the flag is set but there is no url entry, the
            // method falls through and returns the page.
            var openPageOrUrlInExternalBrowser = metadataList?
                .FirstOrDefault(d => d.Type == "openUrlInExternalBrowser")?.Value;

            if (!string.IsNullOrEmpty(openPageOrUrlInExternalBrowser) && openPageOrUrlInExternalBrowser.ToString()
                    .Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                var useData = metadataList?
                    .FirstOrDefault(d => d.Type == "adduserdata");


                var url = metadataList?
                    .FirstOrDefault(d => d.Type == "url");

                if (url != null)
                {
                    Browser.OpenAsync(url.Value?.ToString()
                            .UrlWithApiKey(useData?.Value?.Equals("1") ?? false),
                        BrowserLaunchMode.SystemPreferred);
                    return null;
                }
            }
        }

        return page;
    }

    public static Type Get(string type)
    {
        // Returns null for a null or empty id and for an id not in the map, so callers must handle
        // a missing type.
        if (string.IsNullOrEmpty(type))
        {
            return null;
        }

        if (modules.ContainsKey(type))
        {
            return modules[type];
        }

        return null;
    }

    internal static FileImageSource MapIcon(string icon)
    {
        // Each branch maps one or two glyph strings to an image file name through the implicit
        // string conversion to FileImageSource; the first matching branch wins, and an unknown
        // glyph gives null.
        if (icon == "\ue95f" || icon == "\ue960")
        {
            return "event24px.png";
        }

        if (icon == "\ue921" || icon == "\ue922")
        {
            return "dashboard24px.png";
        }

        if (icon == "\ue9a4" || icon == "\ue9a1")
        {
            return "shipping24px.png";
        }

        if (icon == "\ue983" || icon == "\ue984")
        {
            return "map24px.png";
        }

        if (icon == "\ue91b" || icon == "\ue91c")
        {
            return "bussiness24px.png";
        }

        if (icon == "\ue95a")
        {
            return "bussiness24px.png";
        }

        if (icon == "\ue97d" || icon == "\ue97e")
        {
            return "restaurant24px.png";
        }

        if (icon == "\ue950" || icon == "\ue97e")
        {
            return "restaurant24px.png";
        }

        if (icon == "\ue9b7" || icon == "\ue9b8")
        {
            return "buss24px.png";
        }

        if (icon == "\ue941" || icon == "\ue942")
        {
            return "iconservice24px.png";
        }

        return null;
    }
}
