// Stand-in device: the phone's main (UI) thread, a queue of work run on one thread with its own
// SynchronizationContext, so that awaits in the app come back to it as they do on Android.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace StandIn.Device
{
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread _thread;
        long _lastActivity = DateTime.UtcNow.Ticks;
        int _running;

        public MainLoop()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        /// <summary>Exceptions that reached the loop: on Android they would end the app.</summary>
        public List<Exception> Crashes { get; } = new List<Exception>();

        /// <summary>Runs after each piece of work (the device checks which page shows).</summary>
        public Action AfterEach { get; set; }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Exchange(ref _lastActivity, DateTime.UtcNow.Ticks);
            _queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Invoke(Action action) => Send(_ => action(), null);

        public T Invoke<T>(Func<T> func)
        {
            T result = default;
            Send(_ => result = func(), null);
            return result;
        }

        /// <summary>Waits until no work has run or been queued for <paramref name="quietMs"/>.</summary>
        public void WaitIdle(int quietMs = 250, int maxMs = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(maxMs);
            while (DateTime.UtcNow < end)
            {
                var last = new DateTime(Interlocked.Read(ref _lastActivity));
                if (_queue.Count == 0 && Volatile.Read(ref _running) == 0 && (DateTime.UtcNow - last).TotalMilliseconds >= quietMs)
                    return;
                Thread.Sleep(20);
            }
        }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                Volatile.Write(ref _running, 1);
                try
                {
                    callback(state);
                    AfterEach?.Invoke();
                }
                catch (Exception e)
                {
                    lock (Crashes)
                        Crashes.Add(e);
                    Console.Error.WriteLine("CRASH: " + e);
                }
                finally
                {
                    Volatile.Write(ref _running, 0);
                    Interlocked.Exchange(ref _lastActivity, DateTime.UtcNow.Ticks);
                }
            }
        }
    }
}
