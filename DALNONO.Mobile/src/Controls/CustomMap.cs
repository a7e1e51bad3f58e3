/*
 * Map control with two-way bindable properties for a center, a zoom level, polygon and pin lists,
 * a polygon toggle and an icon source. Each property's change callback assigns the property the
 * value just stored, and the setter's equality check turns that into a no-op. The pin callback
 * also passes the map's Pins collection and the new list to TrackingHelper.AddRange. EnableGPS
 * probes for a device location and shows the user's position only if that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DALNONO.Mobile.Controls
{
    public class CustomMap : Map
    {
        /// <summary>
        /// Holds a position only. The view opens on the constructor's MapSpan, whose center is
        /// close to but not equal to this default.
        /// </summary>
        public static BindableProperty CenterProperty = BindableProperty.Create(nameof(Center), typeof(Position), typeof(CustomMap), new Position(59.4035471, 17.953701), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var map = (CustomMap)bindable;
            map.Center = (Position)newValue;
        });

        /// <summary>
        /// The default must be a float literal (13f) because BindableProperty.Create rejects a
        /// default whose type differs from the declared return type.
        /// </summary>
        public static BindableProperty ZoomProperty = BindableProperty.Create(nameof(Zoom), typeof(float), typeof(CustomMap), 13f, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var map = (CustomMap)bindable;
            map.Zoom = (float)newValue;
        });

        public static BindableProperty PolygonsProperty = BindableProperty.Create(nameof(Polygons), typeof(List<Polygon>), typeof(CustomMap), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var map = (CustomMap)bindable;
            map.Polygons = (List<Polygon>)newValue;
        });

        /// <summary>
        /// Runs after the new list is stored. A null list is passed to TrackingHelper.AddRange as
        /// is, and the trailing assignment returns early because the value is already equal.
        /// </summary>
        public static BindableProperty PinsSourceProperty = BindableProperty.Create(nameof(PinsSource), typeof(List<Pin>), typeof(CustomMap), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var map = (CustomMap)bindable;
            var points = (List<Pin>)newValue;
            TrackingHelper.AddRange(map.Pins, points);
            map.PinsSource = points;
        });

        public static BindableProperty IsPolygonsProperty = BindableProperty.Create(nameof(IsPolygons), typeof(bool), typeof(CustomMap), true, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var map = (CustomMap)bindable;
            map.IsPolygons = (bool)newValue;
        });

        /// <summary>
        /// Unlike the other properties, this one has no change callback.
        /// </summary>
        public static BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(CustomMap), null, BindingMode.TwoWay);

        /// <summary>
        /// Opens on a region spanning 0.1 degrees of latitude by 0.1 of longitude around a fixed
        /// position, about 11 km north to south.
        /// </summary>
        public CustomMap()
            : base(new MapSpan(new Position(59.4034, 17.9535), 0.1, 0.1))
        {

        }

        public Position Center
        {
            get => (Position)GetValue(CenterProperty);

            set
            {
                if (this.Center == value)
                {
                    return;
                }

                this.SetValue(CenterProperty, value);
                this.OnPropertyChanged();
            }
        }

        public List<Polygon> Polygons
        {
            get => (List<Polygon>)GetValue(PolygonsProperty);
            set
            {
                // Equals on two lists compares references, so adding or removing items in the
                // current list is not detected. Only assigning a different list instance stores it
                // and raises a notification.
                if (Equals(this.Polygons, value))
                {
                    return;
                }

                this.SetValue(PolygonsProperty, value);
                this.OnPropertyChanged();
            }
        }

        public List<Pin> PinsSource
        {
            get => (List<Pin>)GetValue(PinsSourceProperty);

            set
            {
                if (Equals(this.PinsSource, value))
                {
                    return;
                }

                this.SetValue(PinsSourceProperty, value);
                this.OnPropertyChanged();
            }
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set
            {
                if (this.IconSource == value)
                {
                    return;
                }

                this.SetValue(IconSourceProperty, value);
                this.OnPropertyChanged();
            }
        }

        public float Zoom
        {
            get => (float)GetValue(ZoomProperty);

            set
            {
                // Exact float comparison, so any difference at all counts as a change.
                if (this.Zoom == value)
                {
                    return;
                }

                this.SetValue(ZoomProperty, value);
                this.OnPropertyChanged();
            }
        }

        public bool IsPolygons
        {
            get => (bool)GetValue(IsPolygonsProperty);

            set
            {
                if (this.IsPolygons == value)
                {
                    return;
                }

                this.SetValue(IsPolygonsProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Awaits one location read and discards the result; the read only tests whether a location
        /// can be obtained.
        /// </summary>
        public async Task EnableGPS()
        {
            // Every failure, the three named cases and any other exception, ends with
            // IsShowingUser false, and no exception leaves the method.
            try
            {
                await Geolocation.GetLocationAsync();
                // Reached only if the read did not throw.
                this.IsShowingUser = true;
            }
            catch (FeatureNotSupportedException)
            {
                // Handle not supported on device exception
                this.IsShowingUser = false;
            }
            catch (FeatureNotEnabledException)
            {
                // Handle not enabled on device exception
                this.IsShowingUser = false;
            }
            catch (PermissionException)
            {
                // Handle permission exception
                this.IsShowingUser = false;
            }
            catch (Exception)
            {
                // Unable to get location
                this.IsShowingUser = false;
            }
        }
    }
}
