/*
 * Startup step that awaits Session.Init and then the OnLoaded hook, sending any exception from
 * either to OnShowError.
 */
using System;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;

namespace JalsaLio.Mvvm
{
    public class LoadingViewModel : BaseViewModel
    {
        public override async Task InitializeAsync()
        {
            try
            {
                await Session.Init();
                await OnLoaded();
            }
            catch (Exception e)
            {
                await OnShowError(e);
            }
        }

        /// <summary>
        /// Completes at once here; subclasses override it to act once the session is ready.
        /// </summary>
        public virtual Task OnLoaded()
        {
            return Task.CompletedTask;
        }
    }
}
