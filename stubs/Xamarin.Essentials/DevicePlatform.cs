// Stands in for Xamarin.Essentials.DevicePlatform.
namespace Xamarin.Essentials
{
    /// <summary>
    /// The operating system of a device, compared by name.
    /// </summary>
    public readonly struct DevicePlatform
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        /// <summary>
        /// Only Android and iOS exist here; Xamarin.Essentials also defines UWP, macOS and others.
        /// </summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left.name != right.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && other.name == name;

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;
    }
}
