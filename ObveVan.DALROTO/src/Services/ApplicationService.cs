using System;

namespace ObveVan.DALROTO.Services
{
    /// <summary>
    /// Tells the services when the program has started and when it is shutting down.
    /// </summary>
    public interface IApplicationService
    {
        event EventHandler Started;

        event EventHandler ShuttingDown;

        void RaiseOnStarted();

        void RaiseOnShuttingDown();
    }

    public class ApplicationService : IApplicationService
    {
        public event EventHandler Started;

        public event EventHandler ShuttingDown;

        public void RaiseOnStarted()
        {
            Started?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseOnShuttingDown()
        {
            ShuttingDown?.Invoke(this, EventArgs.Empty);
        }
    }
}
