/*
 * Shared base for view models: resolves the session, options, navigation and alert services from
 * Xamarin's DependencyService and raises PropertyChanged for bindable state. It exposes virtual
 * PrepareAsync, InitializeAsync and RefreshAsync hooks for subclasses. Cleanup registered in
 * Disposables runs when the view model is disposed. OnShowError turns errors into alerts, showing
 * a generic network message for connection and authorization failures and the exception text
 * otherwise.
 */
using JalsaLio.Common;
using JalsaLio.Helpers;
using JalsaLio.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Base
{
    public abstract class BaseViewModel : INotifyPropertyChanged, IDisposable
    {
        private bool isLoading;
        private bool isInitialized;

        /// <summary>
        /// Subclasses add event unsubscriptions here; Dispose releases them all at once, and
        /// anything added after that is disposed immediately.
        /// </summary>
        protected readonly CompositeDisposable Disposables = new CompositeDisposable();

        public BaseViewModel()
        {
            Session = DependencyService.Resolve<Session>();
            Options = DependencyService.Resolve<Options>();
            NavigationService = DependencyService.Resolve<INavigationService>();
            AlertService = DependencyService.Resolve<IAlertService>();
        }

        protected Session Session { get; }

        protected Options Options { get; }

        protected INavigationService NavigationService { get; }

        protected IAlertService AlertService { get; }

        public bool IsLoading
        {
            get { return isLoading; }
            // Subclasses use this as a busy flag, and the list base listens for its change
            // notification to update its derived flags.
            protected set
            {
                if (isLoading == value)
                    return;

                isLoading = value;

                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsInitialized
        {
            get { return this.isInitialized; }
            private set
            {
                if (this.isInitialized == value)
                    return;

                this.isInitialized = value;

                RaisePropertyChanged(nameof(IsInitialized));
            }
        }

        public void Dispose()
        {
            Disposables.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged for the calling property when the value
        /// changes.
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;

            field = value;
            RaisePropertyChanged(propertyName);
        }

        public virtual Task PrepareAsync(object navigationData)
        {
            return Task.CompletedTask;
        }

        public virtual Task InitializeAsync()
        {
            // Overrides must call this base so IsInitialized becomes true, because
            // BaseListViewModel checks it before loading.
            IsInitialized = true;
            return Task.CompletedTask;
        }

        public virtual Task RefreshAsync()
        {
            return Task.CompletedTask;
        }

        public virtual async Task OnShowError(Exception e)
        {
            // Timeouts, web and HTTP request failures, and service errors whose message is exactly
            // "Forbidden" or "Unauthorized" all get the localized network message.
            if (e is TimeoutException || e is WebException || e is HttpRequestException || (e is ServiceException && (((ServiceException)e).Message == "Forbidden" || ((ServiceException)e).Message == "Unauthorized")))
            {
                var message = Session.GetLabel("NETWORK_ERROR");

                // With VerboseServerResponse on, the raw exception text is appended after a blank
                // line.
                if (DependencyService.Resolve<Options>().VerboseServerResponse)
                    message = string.Concat(message, "\n\n", e.Message);

                await AlertService.Show(AlertType.Error, message);
            } 
            else
            {
                // ServiceException is left out of crash reporting; every other exception reaching
                // this branch goes to App Center with a fixed Message property.
                if(!(e is ServiceException))
                    Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>{ { "Message", "Error from alert box" } });

                System.Console.WriteLine(e.Message);
                System.Console.WriteLine(e.StackTrace);

                var baseException = e;
                // Walks the InnerException chain to its root, logging each level's message and
                // stack trace to the console.
                while (baseException.InnerException != null)
                {
                    baseException = baseException.InnerException;
                    System.Console.WriteLine(baseException.Message);
                    System.Console.WriteLine(baseException.StackTrace);
                }


                // The alert shows the outer exception's message, not the innermost one logged
                // above.
                await AlertService.Show(AlertType.Error, e.Message);
            }
        }

        public virtual async Task OnShowSave()
        {
            var message = Session.GetLabel("ALERT_SAVED_MESSAGE");

            await AlertService.Show(AlertType.Info, message);
        }
    }
}
