/*
 * Mono's WindowsFormsSynchronizationContext hands all posted work to the one thread that made the
 * first control of the process. Under TWAIN the driver's window runs on a thread of its own inside
 * the data source's process, so the results of its background work would land on another thread,
 * or on one that runs no message loop at all. Install() makes the background work started on the
 * calling thread report back to that thread, as it does under Windows.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace NetworkTWAINDriver.Classes
{
    public sealed class UIThreadContext : SynchronizationContext
    {
        [ThreadStatic]
        private static Control invoker;

        private readonly Control control;

        private UIThreadContext(Control control)
        {
            this.control = control;
        }

        /// <summary>
        /// Called on a thread that runs a message loop; each new control puts Mono's own context
        /// back, so it is called again just before background work starts.
        /// </summary>
        public static void Install()
        {
            if (invoker == null)
            {
                invoker = new Control();
                IntPtr handle = invoker.Handle;
            }
            SetSynchronizationContext(new UIThreadContext(invoker));
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            control.BeginInvoke(new MethodInvoker(delegate
            {
                SetSynchronizationContext(this);
                d(state);
            }));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            control.Invoke(new MethodInvoker(delegate { d(state); }));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
