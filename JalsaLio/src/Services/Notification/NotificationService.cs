/*
 * Keeps a SignalR hub connection open over WebSockets while the user is logged in and turns
 * incoming notifications into typed .NET events. Init builds the connection and subscribes to
 * login changes, and must run before the other members, which all use the connection it creates.
 * Connect and Disconnect are driven by login status, by the hub's Closed event and by a watchdog
 * timer, coordinated through _isConnected, which records that a connection is wanted rather than
 * that one is up. Group ids joined through AddToGroup are kept in _groups, rejoined after an
 * automatic reconnect, and used to filter each notification before it is parsed again as its typed
 * payload and raised.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Notification.Entities;
using JalsaLio.Services.Notification.Events;
using Microsoft.AppCenter.Crashes;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Timer = System.Timers.Timer;

namespace JalsaLio.Services.Notification
{
    public class NotificationService
    {
        /// <summary>
        /// This is the number of attempts for a group join or leave. A pause of DelayTimeMs follows
        /// each failed attempt, including the last, so a join that always fails waits 3 × 2000 =
        /// 6000 ms before it throws.
        /// </summary>
        private static readonly int MaxRetries = 3;
        private static readonly int DelayTimeMs = 2000;

        private readonly AuthenticationService _authenticationService;
        private readonly Endpoints _endpoints;
        /// <summary>
        /// Holds the group ids this client wants to be in. The list filters incoming notifications,
        /// is replayed to the hub after a reconnect, and is cleared on Disconnect.
        /// </summary>
        private readonly List<Guid> _groups = new List<Guid>();
        private readonly Session _session;
        /// <summary>
        /// Periodic check that restarts a connection which is wanted but whose hub state has fallen
        /// to Disconnected; it is started only by Connect and stopped by Disconnect.
        /// </summary>
        private readonly Timer _watchdogTimer = new Timer();

        private HubConnection _hubConnection;
        /// <summary>
        /// Set to true when Connect begins and false only in Disconnect, so it stays true after a
        /// failed StartAsync and lets the watchdog and the Closed handler keep retrying.
        /// </summary>
        private bool _isConnected;

        public NotificationService(Endpoints endpoints, Session session, AuthenticationService authenticationService)
        {
            _endpoints = endpoints;
            _session = session;
            _authenticationService = authenticationService;
            _watchdogTimer.Elapsed += _watchdogTimer_Elapsed;
            // The config value is in seconds with a default of 5, while Timer.Interval takes
            // milliseconds, so 5 becomes 5000. The timer is not started here.
            _watchdogTimer.Interval = _session.GetConfigInt("WEBSOCKET_WATCHDOG_INTERVAL", 5) * 1000;
        }

        private async void _watchdogTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Acts only when a connection is wanted and the hub is fully Disconnected, so
            // Connecting and Reconnecting states are left for the automatic reconnect to finish.
            if (_isConnected && _hubConnection.State == HubConnectionState.Disconnected)
            {
                await Connect();
            }
        }

        public event EventHandler<CustomerAddedEventArgs> CustomerAdded;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<TransactionChangedEventArgs> TransactionChanged;
        public event EventHandler<TransactionPayedEventArgs> TransactionPayed;

        public void Init()
        {
            // Login changes made before Init are not observed, which is why Init checks IsLoggedIn
            // itself at the end.
            _authenticationService.LoginStatusChanged += OnLoginStatusChanged;

            var uri = _endpoints.NotificationService + @"/hub";
            _hubConnection = new HubConnectionBuilder()
                .WithUrl(uri,
                    options =>
                    {
                        // The token is read through this callback each time the connection starts,
                        // not captured once here, so a restart uses the current token.
                        options.AccessTokenProvider = () => _authenticationService.GetAccessToken();
                        // SignalR allows skipping negotiation only when the transport is
                        // WebSockets alone, so these two settings must stay together.
                        options.SkipNegotiation = true;
                        options.Transports = HttpTransportType.WebSockets;
                    })
                .ConfigureLogging(logging => { })
                .WithAutomaticReconnect()
                .Build();

            // Both config values are in seconds. The defaults send a client ping every 15 s and
            // treat the link as dead after 30 s without any message from the server.
            _hubConnection.KeepAliveInterval = TimeSpan.FromSeconds(_session.GetConfigInt("WEBSOCKET_KEEP_ALIVE_INTERVAL", 15));
            _hubConnection.ServerTimeout = TimeSpan.FromSeconds(_session.GetConfigInt("WEBSOCKET_SERVER_TIMEOUT", 30));

            // Every hub notification arrives as one raw JSON string under this method name and is
            // dispatched by OnReceiveNotification.
            _hubConnection.On<string>("ReceiveNotification", OnReceiveNotification);
            _hubConnection.Reconnected += OnHubConnectionReconnected;
            _hubConnection.Closed += OnHubConnectionClosed;

            if (_authenticationService.IsLoggedIn)
            {
                // Not awaited: Init returns at once while the start runs, and Connect catches its
                // own exceptions.
                Connect();
            }
        }

        private async Task OnHubConnectionClosed(Exception e)
        {
            // A close that follows Disconnect, when the flag is already false, is not turned into
            // a reconnect.
            if (!_isConnected) return;

            // A null exception means a clean close. Timeouts and WebSocket errors count as
            // ordinary network drops and are not reported, while any other cause goes to crash
            // reporting.
            if (e != null && !(e is TimeoutException || e is WebSocketException))
            {
                var properties = new Dictionary<string, string>
                {
                    {"Message", "Signal-R connection closed"}
                };
                Crashes.TrackError(e, properties);
            }

            // Only one reconnect attempt is made here; if it fails, the still-running watchdog
            // retries on its next tick.
            await Connect();
        }

        private async void OnLoginStatusChanged(object sender, Authentication.Events.LoginStatusChangedEventArgs e)
        {
            // Acts only when the wanted state actually changes, so repeated events with the same
            // login status do nothing.
            if (e.IsLoggedIn && !_isConnected)
            {
                await Connect();
            }
            else if(!e.IsLoggedIn && _isConnected)
            {
                await Disconnect();
            }
        }

        private async Task Connect()
        {

            try
            {
                // The flag and the watchdog are set before StartAsync so that, if the start
                // throws, the watchdog keeps retrying every interval.
                _isConnected = true;
                _watchdogTimer.Start();
                await _hubConnection.StartAsync();
            }
            catch (Exception ex)
            {
                // Cancellations and the "Network is unreachable" request error are expected while
                // offline and are not reported; every other failure is.
                if (!(ex is TaskCanceledException))
                {
                    if (!(ex is HttpRequestException httpEx && httpEx.Message == "Network is unreachable"))
                    {
                        var properties = new Dictionary<string, string>
                        {
                            {"Message", "Cannot start Signal-R connection"}
                        };
                        Crashes.TrackError(ex, properties);
                    }
                }
                // Waits DelayTimeMs × 2 = 4000 ms after a failed start before returning, which
                // spaces out back-to-back retries from the Closed handler.
                await Task.Delay(DelayTimeMs * 2);
            }
        }

        private async Task Disconnect()
        {
            try
            {
                // The timer is stopped and the flag cleared before StopAsync, so neither the
                // Closed event raised by the stop nor a pending watchdog tick restarts the
                // connection.
                _watchdogTimer.Stop();
                _isConnected = false;
                // SignalR group memberships belong to a connection, so they are dropped here, and
                // callers must call AddToGroup again after the next connect.
                _groups.Clear();
                await _hubConnection.StopAsync();
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    {"Message", "Cannot stop Signal-R connection"}
                };
                Crashes.TrackError(ex, properties);
            }
        }

        private async Task OnHubConnectionReconnected(string arg)
        {
            // Loops over a copy because AddToGroup or RemoveFromGroup can change _groups while
            // these awaits are pending. A failed rejoin is reported, but the guid stays in
            // _groups, so it still filters notifications and is tried again on the next reconnect.
            foreach (var guid in _groups.ToArray())
            {
                try
                {
                    await _hubConnection.InvokeAsync("AddToGroup", guid);
                }
                catch (Exception ex)
                {
                    var properties = new Dictionary<string, string>
                    {
                        {"Message", "Cannot rejoin to group after a Signal-R reconnection"},
                        {"Guid", guid.ToString() },
                        {"HubState", _hubConnection.State.ToString() }
                    };
                    Crashes.TrackError(ex, properties);
                }
            }
        }

        public async Task AddToGroup(Guid guid)
        {
            // A guid already in the list is a no-op, even while an earlier join for it is still
            // retrying.
            if (_groups.Contains(guid)) return;

            // Recorded before the server call so that a reconnect during the retries also rejoins
            // it, and messages for the group pass the filter as soon as the join succeeds.
            _groups.Add(guid);

            for (int i = 0; i < MaxRetries; i++)
            {
                try
                {
                    await _hubConnection.InvokeAsync("AddToGroup", guid);
                    return;
                }
                catch (Exception ex)
                {
                    var properties = new Dictionary<string, string>
                    {
                        {"Message", "AddToGroup error"},
                        {"Guid", guid.ToString() },
                        {"HubState", _hubConnection.State.ToString() }
                    };
                    Crashes.TrackError(ex, properties);
                }

                // The pause comes only after a failed attempt; a success returns straight away.
                await Task.Delay(DelayTimeMs);
            }

            // After three failures the guid is taken back out so it neither filters messages nor
            // gets rejoined, and the caller receives an HttpRequestException.
            _groups.Remove(guid);
            throw new HttpRequestException("AddToGroup failed");
        }

        public async Task RemoveFromGroup(Guid guid)
        {
            // A guid that is not in the list is ignored, so leaving twice makes one server call at
            // most.
            if (!_groups.Contains(guid)) return;

            // Removed locally first, so notifications for the group stop passing the filter at
            // once. Server failures are retried and reported but never thrown to the caller.
            _groups.Remove(guid);

            for (int i = 0; i < MaxRetries; i++)
            {
                try
                {
                    await _hubConnection.InvokeAsync("RemoveFromGroup", guid);
                    break;
                }
                catch (Exception ex)
                {
                    var properties = new Dictionary<string, string>
                    {
                        {"Message", "RemoveFromGroup error"},
                        {"Guid", guid.ToString() },
                        {"HubState", _hubConnection.State.ToString() }
                    };
                    Crashes.TrackError(ex, properties);
                }

                await Task.Delay(DelayTimeMs);
            }
        }

        /// <summary>
        /// Parses each message twice: the untyped envelope supplies the group and type, then the
        /// same JSON is parsed again as the payload class for that type. Events are raised
        /// synchronously on the thread that delivers the hub message.
        /// </summary>
        private void OnReceiveNotification(string message)
        {
            var notification = ParseNotification(message);

            //Check if the notification belongs to a group of the current customer
            if (notification == null || !_groups.Contains(notification.GroupId)) return;

            // Message types without a case are dropped silently, and a payload that fails to parse
            // raises no event.
            switch (notification.MessageType)
            {
                case MessageTypeEnum.NewUser:
                    var customerAdded = ParseNotification<CustomerAdded>(message);
                    if (customerAdded != null)
                    {
                        CustomerAdded?.Invoke(this,
                            new CustomerAddedEventArgs { GroupId = notification.GroupId, CustomerAdded = customerAdded });
                    }
                    break;

                // For example, a SelectedItem message for a joined group G is parsed as
                // Notification<ItemSelected>, and ItemSelected is raised with GroupId G and the
                // parsed Message.
                case MessageTypeEnum.SelectedItem:
                    var itemSelected = ParseNotification<ItemSelected>(message);
                    if (itemSelected != null)
                    {
                        ItemSelected?.Invoke(this, new ItemSelectedEventArgs{ GroupId = notification.GroupId, ItemSelected = itemSelected});
                    }
                    break;

                case MessageTypeEnum.ItemListChanged:
                    var transactionChanged = ParseNotification<TransactionChanged>(message);
                    if (transactionChanged != null)
                    {
                        TransactionChanged?.Invoke(this,
                            new TransactionChangedEventArgs
                                { GroupId = notification.GroupId, TransactionChanged = transactionChanged });
                    }

                    break;

                case MessageTypeEnum.TransacionPaid:
                    var transactionPayed = ParseNotification<TransactionPayed>(message);
                    if (transactionPayed != null)
                    {
                        TransactionPayed?.Invoke(this,
                            new TransactionPayedEventArgs {GroupId = notification.GroupId, TransactionPayed = transactionPayed});
                    }
                    break;
            }
        }

        /// <summary>
        /// A deserialization failure is reported along with the raw message and yields null, which
        /// OnReceiveNotification treats as a message to ignore.
        /// </summary>
        private JalsaLio.Services.Notification.Entities.Notification ParseNotification(string message)
        {
            try
            {
                return JsonConvert.DeserializeObject<JalsaLio.Services.Notification.Entities.Notification>(message);
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    {"Message", "Cannot deserialize Signal-R message"},
                    {"Content", message }
                };
                Crashes.TrackError(e, properties);
                return null;
            }
        }

        /// <summary>
        /// Returns the typed Message body or default(T) on any failure; for these payload classes
        /// that default is null, and no event is raised for it.
        /// </summary>
        private T ParseNotification<T>(string message)
        {
            try
            {
                var notification =
                    JsonConvert.DeserializeObject<JalsaLio.Services.Notification.Entities.Notification<T>>(message);
                return notification.Message;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    {"Message", "Cannot deserialize Signal-R message" },
                    {"Content", message }
                };
                Crashes.TrackError(e, properties);
                return default(T);
            }
        }

    }
}
