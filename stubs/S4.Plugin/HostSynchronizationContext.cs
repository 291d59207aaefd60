// Stand-in for the S4 host: its UI thread. Work posted to it waits in a queue until the
// thread that owns it runs it, as a UI thread's message loop does.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace S4.Plugin
{
    public class HostSynchronizationContext : SynchronizationContext
    {
        private readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> _queue =
            new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public void RunNext()
        {
            var work = _queue.Take();
            work.Key(work.Value);
        }
    }
}
