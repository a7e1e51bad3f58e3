// Stands in for Google Play services maps (Android.Gms.Maps, Android.Gms.Maps.Model): a map that keeps its
// camera, markers and polygons.
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class CameraUpdate : Java.Lang.Object
    {
        public LatLng Target { get; set; }

        public float Zoom { get; set; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate { Target = latLng, Zoom = zoom };
    }

    public class GoogleMap : Java.Lang.Object
    {
        public List<Marker> Markers { get; } = new List<Marker>();

        public List<Polygon> Polygons { get; } = new List<Polygon>();

        /// <summary>
        /// A plain flag here; Google Maps throws a SecurityException when this is enabled without a
        /// location permission granted.
        /// </summary>
        public bool MyLocationEnabled { get; set; }

        public CameraUpdate Camera { get; private set; }

        /// <summary>
        /// The update is kept at once, with no animation and no callback, unlike Google Maps, which
        /// moves the camera over time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => Camera = update;

        public void Clear()
        {
            Markers.Clear();
            Polygons.Clear();
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            Markers.Add(marker);
            return marker;
        }

        public Polygon AddPolygon(PolygonOptions options)
        {
            var polygon = new Polygon(this, options);
            Polygons.Add(polygon);
            return polygon;
        }
    }

    public class MapView : Views.View
    {
        readonly GoogleMap map = new GoogleMap();

        public MapView(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The map is ready on the next turn of the main thread.
        /// </summary>
        public void GetMapAsync(IOnMapReadyCallback callback) => OS.Looper.MainLooper.Post(() => callback.OnMapReady(map));
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        public Graphics.Bitmap Bitmap { get; set; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Graphics.Bitmap image) => new BitmapDescriptor { Bitmap = image };
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public string Title { get; private set; }

        public string Snippet { get; private set; }

        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetSnippet(string snippet)
        {
            Snippet = snippet;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public class Marker : Java.Lang.Object
    {
        readonly Maps.GoogleMap map;

        internal Marker(Maps.GoogleMap map, MarkerOptions options)
        {
            this.map = map;
            Options = options;
        }

        public MarkerOptions Options { get; }

        public void Remove() => map.Markers.Remove(this);
    }

    public class PolygonOptions : Java.Lang.Object
    {
        public List<LatLng> Points { get; } = new List<LatLng>();

        public int FillColor { get; private set; }

        public int StrokeColor { get; private set; }

        public float StrokeWidth { get; private set; }

        public PolygonOptions Add(LatLng point)
        {
            Points.Add(point);
            return this;
        }

        public PolygonOptions InvokeFillColor(int color)
        {
            FillColor = color;
            return this;
        }

        public PolygonOptions InvokeStrokeColor(int color)
        {
            StrokeColor = color;
            return this;
        }

        public PolygonOptions InvokeStrokeWidth(float width)
        {
            StrokeWidth = width;
            return this;
        }
    }

    public class Polygon : Java.Lang.Object
    {
        readonly Maps.GoogleMap map;

        internal Polygon(Maps.GoogleMap map, PolygonOptions options)
        {
            this.map = map;
            Options = options;
        }

        public PolygonOptions Options { get; }

        public void Remove() => map.Polygons.Remove(this);
    }
}
