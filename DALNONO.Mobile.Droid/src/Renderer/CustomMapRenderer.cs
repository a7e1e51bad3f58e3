/*
 * Draws a custom map on Android. It adds polygons from the Forms element, each with a text marker
 * at its center, and turns pins into markers whose label is a JSON parking spot. OnElementChanged
 * asks for the native map, and OnMapReady stores it, moves the camera and draws the polygons.
 * After that, OnElementPropertyChanged reacts to Center, Zoom, IsPolygons, Polygons and
 * IsShowingUser. The markers and mapPolygons lists hold what AddPolygons drew, so each redraw or
 * hide can remove the earlier objects first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Core.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Marker = Android.Gms.Maps.Model.Marker;
using Polygon = DALNONO.Mobile.Controls.Polygon;
using PolygonOptions = Android.Gms.Maps.Model.PolygonOptions;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DALNONO.Mobile.Controls.CustomMap), typeof(DALNONO.Mobile.Droid.Renderer.CustomMapRenderer))]

namespace DALNONO.Mobile.Droid.Renderer
{
  public class CustomMapRenderer : MapRenderer
  {
    private List<Polygon> shapeCoordinates;
    private GoogleMap map;
    private Android.Content.Context ctx;
    /// <summary>
    /// Native markers and polygons added by AddPolygons, kept so the next redraw or a switch to
    /// hide polygons can remove them.
    /// </summary>
    private List<Marker> markers = new List<Marker>();
    private List<Android.Gms.Maps.Model.Polygon> mapPolygons = new List<Android.Gms.Maps.Model.Polygon>();
    private List<string> markerOptionss = new List<string>();

    public CustomMapRenderer(Context context) : base(context)
    {
      ctx = context;
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
    {
      base.OnElementChanged(e);

      if (e.NewElement != null)
      {
        var formsMap = (CustomMap) e.NewElement;
        shapeCoordinates = formsMap.Polygons;
        // The renderer is the callback here, so OnMapReady runs once the native GoogleMap exists.
        Control.GetMapAsync(this);
      }
    }

    /// <summary>
    /// The pin label must hold a JSON ParkingSpot, and a label that isn't valid JSON makes
    /// deserialization throw. A copy pin with the readable label "Name Value/Capacity" goes to the
    /// base to build the options, and then the icon is replaced.
    /// </summary>
    protected override Android.Gms.Maps.Model.MarkerOptions CreateMarker(Pin pin)
    {
      Xamarin.Forms.Maps.Pin mappin = new Pin();
      mappin.Position = new Xamarin.Forms.Maps.Position(pin.Position.Latitude, pin.Position.Longitude);
      var parkingSpot = JsonConvert.DeserializeObject<ParkingSpot>(pin.Label);
      mappin.Label = string.Format("{0} {1}/{2}", parkingSpot.Name, parkingSpot.Value, parkingSpot.Capacity);
      Android.Gms.Maps.Model.MarkerOptions marker = base.CreateMarker(mappin);
      // The second line shows Capacity minus Value, so Capacity 20 and Value 5 give " 15 free".
      marker.SetIcon(TextAsBitmap(parkingSpot.Name,
        " " + (parkingSpot.Capacity - parkingSpot.Value) + " free", 42,
        Xamarin.Forms.Color.Black, "\uf202"));

      return marker;
    }


    protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.OnElementPropertyChanged(sender, e);
      var formsMap = Element as CustomMap;
      // Until the map is ready there is nothing to draw on; OnMapReady then applies the camera and
      // the polygons.
      if (formsMap != null && map != null)
      {
        // Center and Zoom both re-animate the camera with the element's current center and zoom
        // together.
        if (e.PropertyName == "Center")
        {
          UpdateCameraPosition(formsMap.Center, formsMap.Zoom);
        }

        if (e.PropertyName == "Zoom")
        {
          UpdateCameraPosition(formsMap.Center, formsMap.Zoom);
        }

        if (e.PropertyName == "IsPolygons")
        {
          // Turning polygons on with a non-empty list clears the whole map, pins included, and
          // then redraws the polygons.
          if (formsMap.IsPolygons && formsMap.Polygons != null && formsMap.Polygons.Count > 0)
          {
            map.Clear();
            AddPolygons(formsMap.Polygons);
          }
          else
          {
            // Drawn polygons and markers are removed when polygons are turned off, or when pins
            // exist. With IsPolygons on, an empty list and no pins, nothing is removed.
            if (!formsMap.IsPolygons || formsMap.Pins.Count > 0)
            {
              this.mapPolygons.ForEach((d) => d.Remove());
              this.markers.ForEach((d) => d.Remove());
            }
          }
        }
        else
        {
          // A new polygon list is drawn only while IsPolygons is on, and AddPolygons removes the
          // previous set first.
          if (e.PropertyName == "Polygons" && formsMap.IsPolygons)
          {
            AddPolygons(formsMap.Polygons);
          }
          else if (e.PropertyName == "IsShowingUser")
          {
            var locationPermissionResult =
              Context.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation);
            // Without fine location permission the IsShowingUser change is ignored and the blue
            // dot keeps its previous state.
            if (locationPermissionResult == Android.Content.PM.Permission.Granted)
            {
              // Allow the map to display the users location on the map in a blue dot
              map.MyLocationEnabled = formsMap.IsShowingUser;
            }
          }
        }
      }
    }


    protected override void OnMapReady(GoogleMap map)
    {
      // Set first, so property changes are handled from now on instead of being skipped by the
      // null check.
      this.map = map;
      base.OnMapReady(map);
      var formsMap = Element as CustomMap;
      if (formsMap != null)
      {
        // A center with latitude 0, such as a default Position, leaves the camera where the base
        // renderer put it.
        if (formsMap.Center.Latitude != 0)
          UpdateCameraPosition(formsMap.Center, formsMap.Zoom);
        AddPolygons(formsMap.Polygons);
      }
    }

    /// <summary>
    /// Callers always pass the element's zoom; 15 applies only when zoom is omitted. With no map
    /// yet the call does nothing.
    /// </summary>
    private void UpdateCameraPosition(Position position, float zoom = 15)
    {
      CameraUpdate cameraUpdate =
        CameraUpdateFactory.NewLatLngZoom(
          new LatLng(position.Latitude, position.Longitude),
          zoom);
      map?.AnimateCamera(cameraUpdate);
    }


    /// <summary>
    /// Removes the previously drawn polygons and markers, then draws each polygon that has points
    /// as a filled, stroked shape plus a marker at its Center. The marker shows the Title and
    /// StatusText. A null or empty list leaves the map without these objects.
    /// </summary>
    private
      void AddPolygons(
        List<Polygon>
          polygons)
    {
      this.mapPolygons.ForEach((d) => d.Remove());
      this.mapPolygons = new List<Android.Gms.Maps.Model.Polygon>();

      this.markers.ForEach((d) => d.Remove());
      this.markers = new List<Marker>();

      if (polygons != null && polygons.Count > 0)
      {
        foreach (Polygon polygon in polygons)
        {
          if (polygon.Points.Any())
          {
            LatLng location = polygon.Center.ToAndroid();
            MarkerOptions markerOptions = new MarkerOptions();
            markerOptions.SetTitle(polygon.Title)
              .SetPosition(location).SetIcon(TextAsBitmap(polygon.Title, polygon.StatusText, 42, Xamarin.Forms.Color.Black));

            this.markers.Add(this.NativeMap.AddMarker(markerOptions));

            PolygonOptions polygonOptions = new PolygonOptions();
            polygonOptions.InvokeFillColor(polygon.Color.ToAndroid());
            polygonOptions.InvokeStrokeColor(polygon.StrokeColor.ToAndroid());
            polygonOptions.InvokeStrokeWidth((float)polygon.StrokeWidth);

            foreach (var point in polygon.Points)
            {
              polygonOptions.Add(point.ToAndroid());
            }

            this.mapPolygons.Add(this.NativeMap.AddPolygon(polygonOptions));
          }
        }
      }
    }


    /// <summary>
    /// Renders a marker icon. The first line goes at the top left, and the second row holds the
    /// icon glyph at the left with the second line just to its right. The icon is 7 larger than the
    /// text size. If the text ascent were 39 and descent 11, one row would be 50 px and the bitmap
    /// would be 108 px tall.
    /// </summary>
    public BitmapDescriptor TextAsBitmap(string firstLine, string secondLine, float textSize, Xamarin.Forms.Color textColor, string chargerIcon = "\ue56d")
    {

      Typeface iconTypeFace = Typeface.CreateFromAsset(Context.Assets, "MaterialIcons-Regular.ttf");
      Typeface typeFace = Typeface.Default;
      
      Paint paintIcon = new Paint(PaintFlags.AntiAlias);
      paintIcon.SetTypeface(iconTypeFace);
      paintIcon.TextSize = textSize+7; // drawText paint.
      float heightIcon = -paintIcon.Ascent(); // ascent() is negative
      int widthIcon = (int)(paintIcon.MeasureText(chargerIcon) + 0.5f); // round                                

      // The same Paint is reused. It switches to the default typeface and the plain size for
      // measuring and drawing the text lines.
      paintIcon.SetTypeface(typeFace);
      paintIcon.TextSize = textSize; // drawText paint.
      paintIcon.Color = textColor.ToAndroid();
      paintIcon.TextAlign = Paint.Align.Left;
      float height = -paintIcon.Ascent(); // ascent() is negative
      int width = (int)(paintIcon.MeasureText(firstLine) + 0.5f); // round
      // The width of the second line, used to size the bitmap horizontally.
      int widthSecondLine = (int)(paintIcon.MeasureText(secondLine) + 0.5f); // round 

      int imageHeight = (int)(height + paintIcon.Descent() + 0.5f);
      
      // Width is the longer text line plus the icon width plus 8 px spare. Height is two text rows
      // plus 8 px.
      Bitmap image = Bitmap.CreateBitmap(Math.Max(width, widthSecondLine) + widthIcon+8, imageHeight*2 + 8, Bitmap.Config.Argb8888);
      
      Canvas canvas = new Canvas(image);
      canvas.DrawText(firstLine, 0.0f, height, paintIcon);
      canvas.DrawText(secondLine, (float)widthIcon + 2, height+imageHeight, paintIcon);
      
      // Switches back to the icon font and size, because the text drawing left the paint on the
      // default typeface.
      paintIcon.SetTypeface(iconTypeFace);
      paintIcon.TextSize = textSize+7; // drawText paint.
      canvas.DrawText(chargerIcon, 0.0f, heightIcon+imageHeight, paintIcon);
      

      return BitmapDescriptorFactory.FromBitmap(image);
    }
  }
}
