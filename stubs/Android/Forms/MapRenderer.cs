// Stands in for Xamarin.Forms.Maps.Android (MapRenderer) and Xamarin.FormsMaps of the Xamarin.Forms.Maps
// Android package: the map's pins become markers on the stand-in GoogleMap once it is ready.
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        readonly List<Marker> pinMarkers = new List<Marker>();

        public MapRenderer(Context context)
            : base(context)
        {
        }

        public GoogleMap NativeMap { get; private set; }

        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap) => OnMapReady(googleMap);

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement?.Pins is INotifyCollectionChanged oldPins)
            {
                oldPins.CollectionChanged -= OnPinsChanged;
            }

            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new MapView(Context));
                    Control.GetMapAsync(this);
                }

                if (e.NewElement.Pins is INotifyCollectionChanged pins)
                {
                    pins.CollectionChanged += OnPinsChanged;
                }
            }
        }

        protected virtual void OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            AddPins();
        }

        /// <summary>
        /// Sets only position and label here; the real renderer also puts the pin's address in the
        /// marker's snippet.
        /// </summary>
        protected virtual MarkerOptions CreateMarker(Pin pin) =>
            new MarkerOptions().SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label);

        void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e) => AddPins();

        /// <summary>
        /// Any change to the pins here removes every marker and adds them all again; the real
        /// renderer adds or removes only the pins that changed.
        /// </summary>
        void AddPins()
        {
            if (NativeMap == null || Element == null)
            {
                return;
            }

            pinMarkers.ForEach(m => m.Remove());
            pinMarkers.Clear();
            foreach (var pin in Element.Pins)
            {
                pinMarkers.Add(NativeMap.AddMarker(CreateMarker(pin)));
            }
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Forms.Internals.Registrar.Registered.Register(typeof(Forms.Maps.Map), typeof(Forms.Maps.Android.MapRenderer));
            IsInitialized = true;
        }
    }
}
