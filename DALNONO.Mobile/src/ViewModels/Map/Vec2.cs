/*
 * A mutable pair of doubles with subtraction, division by a scalar and a dot product. The map view
 * model stores (latitude, longitude) in X and Y and builds its edge vectors by subtraction.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Map {
    public struct Vec2 {
        public Vec2(double x, double y) {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public static Vec2 operator -(Vec2 a, Vec2 b) {
            return new Vec2(a.X - b.X, a.Y - b.Y);
        }

        public static Vec2 operator /(Vec2 a, double d) {
            return new Vec2(a.X / d, a.Y / d);
        }

        public double dot(Vec2 other) {
            return X * other.X + Y * other.Y;
        }
    }
}
