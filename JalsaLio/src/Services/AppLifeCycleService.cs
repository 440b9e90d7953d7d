/*
 * Holds one sleep handler and one resume handler, and invokes them on request. Each raise does
 * nothing while its handler is unset.
 */
using System;


namespace JalsaLio.Services
{
    public class AppLifeCycleService
    {
        public EventHandler OnSleep { get; set; }

        public EventHandler OnResume { get; set; }

        public void RaiseSleepEvent()
        {
            this.OnSleep?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseResumeEvent()
        {
            this.OnResume?.Invoke(this, EventArgs.Empty);
        }
    }
}
