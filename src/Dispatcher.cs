using System;
using System.Threading;

namespace ValuePRO_Office_Word_Plugin
{
    /// <summary>
    /// Runs actions on the thread whose synchronisation context it was given.
    /// </summary>
    internal class Dispatcher
    {
        private readonly SynchronizationContext context;

        internal Dispatcher(SynchronizationContext context)
        {
            this.context = context;
        }

        internal void Invoke(Action action) => context.Send(state => action(), null);
    }
}
