using System.Diagnostics;

namespace DALNONO.Mobile.Helpers
{
    /// <summary>
    /// Measures how long a named piece of work takes and writes it to the debug log.
    /// </summary>
    public class TimerHandler
    {
        private readonly string name;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        private TimerHandler(string name)
        {
            this.name = name;
        }

        public static TimerHandler StartTimer(string name)
        {
            return new TimerHandler(name);
        }

        /// <summary>
        /// Logs the elapsed time once; later calls do nothing.
        /// </summary>
        public void Stop()
        {
            if (!stopwatch.IsRunning)
            {
                return;
            }

            stopwatch.Stop();
            Debug.WriteLine($"{name}: {stopwatch.ElapsedMilliseconds} ms");
        }
    }
}
