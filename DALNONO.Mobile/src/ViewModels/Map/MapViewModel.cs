/*
 * Places a marker on a fixed map image by turning the device's GPS position into a pixel offset.
 * Setting AssignedWidth derives AssignedHeight from a fixed aspect ratio and sets the image's side
 * margins. It then calls OnSizeAllocated, which requests the location and maps it through
 * Pixel_from_gps against three known corners. The result is checked against the image bounds:
 * Margins is updated only for a point on the map, and ValidGpsCoordsExist reports whether it is.
 */
using System;
using System.Drawing;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using DALNONO.Mobile.UI.Dialogs;
using System.Windows.Input;
using DALNONO.Mobile.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Map {
    public class MapViewModel : ViewModelBase
    {              

        #region Properties
        /// <summary>
        /// Used only by CreateImageAdjustmentMargin, to let the image extend past the assigned
        /// width.
        /// </summary>
        private const double _mapwidthSkewRatio = 1.0625;
        /// <summary>
        /// Width divided by height of the map image; AssignedWidth derives AssignedHeight from it.
        /// </summary>
        private const double _mapwidthToHeightRatio = 1.292792792792793;

        private double _assignedWidth;

        /// <summary>
        /// Also raises PropertyChanged for ToggleMenu, which makes bindings fetch a new command
        /// when visibility flips.
        /// </summary>
        public bool IsMenuVisible
        {
            get => _isMenuVisible;
            set
            {
                if (_isMenuVisible == value) return;
                _isMenuVisible = value;
                OnPropertyChanged(nameof(ToggleMenu));
                OnPropertyChanged();
            }
        }                

        private Thickness _margins;
        public Thickness Margins {
            get => _margins;
            set {
                if (_margins == value) return;
                _margins = value;
                OnPropertyChanged();
            }
        }

        private Thickness _imageAdjusmentMargin;
        public Thickness ImageAdjusmentMargin {
            get => _imageAdjusmentMargin;
            set {
                if (_imageAdjusmentMargin == value) return;
                _imageAdjusmentMargin = value;
                OnPropertyChanged();
            }
        }

        private bool _validGpsCoordsExist;
        public bool ValidGpsCoordsExist
        {
            get => _validGpsCoordsExist;
            set
            {
                if (_validGpsCoordsExist == value) return;
                _validGpsCoordsExist = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Write-only entry point for the layout width; unchanged values and widths under 100 are
        /// ignored. For example, 400 gives AssignedHeight 400 / 1.2928 ≈ 309.4, then new margins
        /// and a fresh GPS placement for 400 × 309.4.
        /// </summary>
        public double AssignedWidth {
            set {
                if (_assignedWidth == value)
                {
                    return;
                }
                if (value < 100)
                {
                    return;
                }
                _assignedWidth = value;
                OnPropertyChanged();
                AssignedHeight = _assignedWidth / _mapwidthToHeightRatio;
                ImageAdjusmentMargin = CreateImageAdjustmentMargin(_assignedWidth);
                OnSizeAllocated(value, AssignedHeight);
            }
        }

        private double _assignedHeight;
        public double AssignedHeight
        {
            get => _assignedHeight;
            set
            {
                if (_assignedHeight == value) return;
                _assignedHeight = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Commands
        public ICommand ToggleMenu
        {
            get
            {
                return new Command(() => {
                    IsMenuVisible = !IsMenuVisible;                    
                });
            }
        }
        #endregion

        #region Protocols
        /// <summary>
        /// This is async void, so the setter that calls it does not wait: Margins and
        /// ValidGpsCoordsExist change only after the location arrives. A missing location or an
        /// off-map point leaves Margins at its previous value.
        /// </summary>
        protected async void OnSizeAllocated(double width, double height)
        {
            if (width <= 0 || height <= 0)
            {
                return;
            }
            var position = await GetGeoLocation();
            if (position == null)
            {
                return;
            }
            var lat = position.Latitude;
            var lng = position.Longitude;
            var currentGpsCoord = new Vec2(lat, lng);
            // Width and height are converted to float by parsing their string form.
            var imageCoords = Pixel_from_gps(currentGpsCoord, Single.Parse(width.ToString()), Single.Parse(height.ToString()));
            ValidGpsCoordsExist = VerifyGpsCoordIsInMap(imageCoords);
            if (!ValidGpsCoordsExist)
            {                
                return;
            }            
            Margins = new Thickness(imageCoords.X, imageCoords.Y, 0, 0);
        }

        protected async Task<Location> GetGeoLocation()
        {
            var request = new GeolocationRequest(GeolocationAccuracy.Medium);
            Location location;
            try
            {
                location = await Geolocation.GetLocationAsync(request);
            }
            catch
            {
                ValidGpsCoordsExist = false;
                return null;
            }

            return location;
        }
        #endregion               

        public MapViewModel() : base()
        {

        }

        private Thickness CreateImageAdjustmentMargin(double assignedWidth)
        {
            // For example, width 320 gives (340 − 320) × −0.5 = −10. The negative left and right
            // margins let the image spill 10 past each side, and the bottom margin is −3.
            double scaledHorizMargin = (assignedWidth * _mapwidthSkewRatio - assignedWidth)
                    * -0.5;
            return new Thickness(left: scaledHorizMargin, top: 0, right: scaledHorizMargin, bottom: -3);
        }        
        /// <summary>
        /// Three corners of the map as (latitude, longitude). Pixel_from_gps uses TOP_LEFT as the
        /// origin and the edges to TOP_RIGHT and BOTTOM_LEFT as its axes.
        /// </summary>
        private Vec2 TOP_LEFT = new Vec2(59.411776, 17.953244);
        private Vec2 TOP_RIGHT = new Vec2(59.401300, 17.966029);
        private Vec2 BOTTOM_LEFT = new Vec2(59.406475, 17.936833);
        private bool _isMenuVisible = true;

        private bool VerifyGpsCoordIsInMap(PointF pointF) {
            // The bounds are inclusive, so a point exactly on an edge counts as on the map.
            return pointF.X >= 0 && pointF.Y >= 0 && pointF.X <= _assignedWidth && pointF.Y <= AssignedHeight;                
        }

        /// <summary>
        /// Solves v2 = u·v0 + v·v1 by Cramer's rule written out term by term, with D = v0.X·v1.Y −
        /// v1.X·v0.Y. Then u = d11 = (v1.Y·v2.X − v1.X·v2.Y)/D is the fraction along the top edge,
        /// and v = (v0.X·v2.Y − v0.Y·v2.X)/D is the fraction along the left edge. Both lie in 0..1
        /// inside the map. The formulas also divide by v0.Y and v1.Y, so neither may be zero.
        /// </summary>
        public PointF Pixel_from_gps(Vec2 in_coord, float imageWidthPixels, float imageHeightPixels)
        {
        
            Vec2 v0 = TOP_RIGHT - TOP_LEFT;
            Vec2 v1 = BOTTOM_LEFT - TOP_LEFT;
            Vec2 v2 = in_coord - TOP_LEFT;
            
            var invDeterminant = v1.Y / (v0.X * v1.Y - v1.X * v0.Y);

            var d00 = -invDeterminant * v1.X / v1.Y;
            var d01 = v0.Y / (v1.X * v0.Y - v0.X * v1.Y);
            var d10 = -d01 * v0.X / v0.Y;
            var d11 = invDeterminant * v2.X + d00 * v2.Y;
            
            var v = d01 * v2.X + d10 * v2.Y;
            var u = d11;
            
            // For example, in_coord equal to TOP_LEFT gives u = v = 0 and point (2, −3). The
            // bounds check rejects that point because Y < 0.
            return new PointF((float)u * imageWidthPixels + 2 , (float)v * imageHeightPixels -3);
        }
    }
}
