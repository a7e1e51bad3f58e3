// Stands in for Android.OS of Mono.Android: the bundle, the build version, the vibrator, and the main thread's looper.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// Saved state handed to OnCreate; here always a fresh one.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
    }

    /// <summary>
    /// The device's build; the stand-in is an Android 11 phone.
    /// </summary>
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    /// <summary>
    /// The vibration motor: it adds up how long it was asked to vibrate.
    /// </summary>
    public class Vibrator : Java.Lang.Object
    {
        public long VibratedMilliseconds { get; private set; }

        public void Vibrate(long milliseconds) => VibratedMilliseconds += milliseconds;
    }

    /// <summary>
    /// The main thread: one thread running posted actions in order, with a SynchronizationContext so
    /// that awaits on it resume on it.
    /// </summary>
    public sealed class Looper
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        Looper()
        {
            thread = new Thread(Loop) { Name = "main", IsBackground = true };
            thread.Start();
        }

        public static Looper MainLooper { get; } = new Looper();

        /// <summary>
        /// Exceptions thrown by posted actions (on a phone the app would crash).
        /// </summary>
        public static ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        public void Post(Action action) => queue.Add(action);

        /// <summary>
        /// Runs action on this thread and waits for it.
        /// </summary>
        public T Run<T>(Func<T> action)
        {
            if (IsCurrentThread)
            {
                return action();
            }

            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }

                    done.Set();
                });
                done.Wait();
            }

            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }

            return result;
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Errors.Enqueue(e);
                    Console.Error.WriteLine("main thread: " + e);
                }
            }
        }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => looper.Run(() =>
            {
                d(state);
                return 0;
            });

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.OS.Storage
{
    /// <summary>
    /// The storage service (only its name).
    /// </summary>
    public class StorageManager : Java.Lang.Object
    {
    }
}
