// Stand-in for the phone's UI thread (Android's main Looper): one thread, one queue, timers, and a SynchronizationContext so awaits come back to it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BellaTo.Host
{
    /// <summary>
    /// Runs posted work, due timers and the host's commands one after another on a single thread.
    /// Settled (see WaitSettled): nothing queued or running, no timer due within the quiet window,
    /// no HTTP request in flight (counted by CountingHandler) and no background work waiting to start
    /// (a view model's Task.Run), all of that for QuietMs in a row;
    /// at most MaxWaitMs. An async void method may wait for good (a page's result), so it is not counted.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        public int QuietMs = 300;
        public int MaxWaitMs = 15000;

        readonly object _gate = new object();
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly List<LoopTimer> _timers = new List<LoopTimer>();
        readonly Thread _thread;
        bool _running, _stopped;
        int _http;

        public MainLoop()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        /// <summary>What a crash would have shown on a phone: exceptions that reached the loop.</summary>
        public event Action<Exception> Unhandled;

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

        public override SynchronizationContext CreateCopy() => this;

        public void Enqueue(Action action)
        {
            lock (_gate)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>Device.StartTimer: calls tick every interval on this thread while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> tick)
        {
            lock (_gate)
            {
                _timers.Add(new LoopTimer { Due = DateTime.UtcNow + interval, Interval = interval, Tick = tick });
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>Runs f on this thread and waits for its result (rethrows its exception).</summary>
        public T Invoke<T>(Func<T> f)
        {
            if (IsMainThread)
                return f();
            var done = new TaskCompletionSource<T>();
            Enqueue(() =>
            {
                try { done.SetResult(f()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Stop()
        {
            lock (_gate)
            {
                _stopped = true;
                Monitor.PulseAll(_gate);
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next;
                lock (_gate)
                {
                    while (!TryTake(out next))
                    {
                        if (_stopped)
                            return;
                        var wait = NextDue() - DateTime.UtcNow;
                        Monitor.Wait(_gate, wait < TimeSpan.Zero ? TimeSpan.Zero : wait > TimeSpan.FromSeconds(1) ? TimeSpan.FromSeconds(1) : wait);
                    }
                    _running = true;
                }
                try { next(); }
                catch (Exception e) { Unhandled?.Invoke(e); }
                lock (_gate)
                    _running = false;
            }
        }

        bool TryTake(out Action next)
        {
            next = null;
            if (_queue.Count > 0)
            {
                next = _queue.Dequeue();
                return true;
            }
            var now = DateTime.UtcNow;
            var timer = _timers.Find(t => t.Due <= now);
            if (timer == null)
                return false;
            _timers.Remove(timer);
            next = () =>
            {
                if (timer.Tick())
                    lock (_gate)
                    {
                        timer.Due = DateTime.UtcNow + timer.Interval;
                        _timers.Add(timer);
                    }
            };
            return true;
        }

        DateTime NextDue()
        {
            var due = DateTime.MaxValue;
            foreach (var t in _timers)
                if (t.Due < due)
                    due = t.Due;
            return due;
        }

        bool Quiet()
        {
            lock (_gate)
                return _queue.Count == 0 && !_running
                    && NextDue() > DateTime.UtcNow.AddMilliseconds(QuietMs)
                    && Volatile.Read(ref _http) == 0 && ThreadPool.PendingWorkItemCount == 0;
        }

        /// <summary>Blocks (off the loop) until the app has settled; false if MaxWaitMs passed first.</summary>
        public bool WaitSettled()
        {
            var start = DateTime.UtcNow;
            var quietSince = DateTime.MaxValue;
            while ((DateTime.UtcNow - start).TotalMilliseconds < MaxWaitMs)
            {
                var now = DateTime.UtcNow;
                if (!Quiet())
                    quietSince = DateTime.MaxValue;
                else if (quietSince == DateTime.MaxValue)
                    quietSince = now;
                else if ((now - quietSince).TotalMilliseconds >= QuietMs)
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>The HttpMessageHandler the head registers: real HTTP, counted so the loop knows a reply is coming.</summary>
        public HttpMessageHandler CreateHttpHandler() => new CountingHandler(this);

        sealed class CountingHandler : DelegatingHandler
        {
            readonly MainLoop _loop;

            public CountingHandler(MainLoop loop) : base(new HttpClientHandler()) => _loop = loop;

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Interlocked.Increment(ref _loop._http);
                try { return await base.SendAsync(request, cancellationToken); }
                finally { Interlocked.Decrement(ref _loop._http); }
            }
        }

        sealed class LoopTimer
        {
            public DateTime Due;
            public TimeSpan Interval;
            public Func<bool> Tick;
        }
    }
}
