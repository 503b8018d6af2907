using System;
using System.Collections.Generic;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Runs the handlers that modules register for their unload when the app domain unloads or the
    /// process exits, the last registered first.
    /// </summary>
    internal class ModuleUninitializer
    {
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly List<EventHandler> _handlers = new List<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += Uninitialize;
            AppDomain.CurrentDomain.ProcessExit += Uninitialize;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (_handlers)
            {
                _handlers.Add(handler);
            }
        }

        private void Uninitialize(object source, EventArgs arguments)
        {
            EventHandler[] handlers;
            lock (_handlers)
            {
                handlers = _handlers.ToArray();
                _handlers.Clear();
            }

            for (int i = handlers.Length - 1; i >= 0; i--)
            {
                handlers[i](source, arguments);
            }
        }
    }
}
