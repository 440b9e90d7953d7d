/*
 * Keeps the app's OpenID Connect token: Init loads a cached token from Akavache secure storage
 * under key "jwt", and GetAccessToken and GetHttpClient hand it out, getting a new one when it is
 * missing or expired. New tokens come from a guest client-credentials login, a user password login
 * or a refresh. All three requests use the token endpoint from a discovery document that is
 * fetched on first need and then cached. Token and _saveAuthToken are the shared state: logins
 * replace Token, a refresh updates it in place, and the flag decides whether a refreshed token is
 * written back to storage. Calling Init before GetAccessToken lets a stored token be reused;
 * otherwise Token is null and a guest login runs.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using IdentityModel.Client;
using JalsaLio.Common;
using JalsaLio.Services.Authentication.Entities;
using Akavache;
using System.Reactive.Linq;
using JalsaLio.Services.Customer;
using Microsoft.AppCenter.Crashes;
using JalsaLio.NativeServices;
using JalsaLio.Services.Authentication.Events;

namespace JalsaLio.Services.Authentication
{
  public class AuthenticationService
  {
    /// <summary>
    /// Raised after Init, a guest login and a user login, but not after a successful refresh.
    /// </summary>
    public event EventHandler<LoginStatusChangedEventArgs> LoginStatusChanged;

    private readonly Endpoints _endpoints;
    private readonly Options _options;
    /// <summary>
    /// Null until the first token request; the next token request retries if the fetch failed.
    /// </summary>
    private DiscoveryDocumentResponse _discovery;
    /// <summary>
    /// Read by RefreshUserLogin. Init and GuestLogin set it to true; UserLogin sets it to
    /// keepLoggedIn.
    /// </summary>
    private bool _saveAuthToken;
    /// <summary>
    /// The refresh task in flight; a new refresh starts only when there is none or the last one has
    /// completed.
    /// </summary>
    private Task _refreshing;

    public AuthenticationService(Endpoints endpoints, Options options)
    {
      _endpoints = endpoints;
      _options = options;
    }

    /// <summary>
    /// Appends the standard OpenID Connect discovery path to the configured base address.
    /// </summary>
    private string DiscoverEndpoint => _endpoints.AuthenticationService + "/.well-known/openid-configuration";

    internal Token Token { get; private set; }

    public bool IsLoggedIn => GetIsLoggedIn();

    public Guid CustomerId => GetCustomerId();

    public async Task Init()
    {
      // On the first launch of a new app version the stored token is removed, so the read below
      // finds nothing and a guest login follows.
      if(VersionTracking.IsFirstLaunchForCurrentVersion)
      {
        try
        {
          await BlobCache.Secure.InvalidateObject<Token>("jwt");
        }
        catch
        {
          //SWALLOW - if not in secure storage we don't care.
        }
      }
      try
      {
        // Token stays null when nothing is stored or the read fails.
        Token = await BlobCache.Secure.GetObject<Token>("jwt");
      }
      catch
      {
        //SWALLOW - if not in secure storage we don't care.
      }
      // Persistence is turned on after Init whatever kind of login produced the stored token.
      _saveAuthToken = true;
      RaiseLoginChangedEvent();
    }

    bool GetIsLoggedIn()
    {
      if (Token == null) return false;
      JwtSecurityToken jwtSecurityToken = Token.GetSecurityToken();
      if (jwtSecurityToken == null) return false;
      // A token counts as logged in only when its client_id claim is present and equals
      // UserClientId.
      return jwtSecurityToken.Claims.FirstOrDefault(claim => claim.Type == "client_id")?.Value == _options.UserClientId;
    }

    Guid GetCustomerId()
    {
      if (Token == null) return Guid.Empty;
      JwtSecurityToken jwtSecurityToken = Token.GetSecurityToken();
      if (jwtSecurityToken == null) return Guid.Empty;
      // This check means FirstOrDefault below finds the entry; Guid.Parse throws if the value is
      // not a GUID string.
      if (!jwtSecurityToken.Payload.ContainsKey("customer_id")) return Guid.Empty;
      return Guid.Parse((string)jwtSecurityToken.Payload.FirstOrDefault(payload => payload.Key == "customer_id").Value);
    }

    /// <summary>
    /// Gets the current access token from the auth service, and if invalid/unavailable it will attempt to login as a guest
    /// </summary>
    public async Task<string> GetAccessToken()
    {
      // GuestLogin either sets Token or throws, so the return below always has a token to read.
      if (Token == null)
      {
        await GuestLogin();
      }
      else if (Token.IsExpired)
      {
        // An expired token with no refresh token cannot be renewed, so a fresh guest token
        // replaces it, even one from a user login.
        if (String.IsNullOrEmpty(Token.RefreshToken))
        {
          await GuestLogin();
        }
        else
        {
          // Callers that meet the expired token together share one refresh, as the servers take a
          // refresh token only once.
          if (_refreshing == null || _refreshing.IsCompleted) _refreshing = RefreshUserLogin();
          await _refreshing;
        }
      }
      // A token that exists and has not expired is returned with no network call.
      return Token.AccessToken;
    }

    /// <summary>
    /// Gets a http client that has the current auth token.
    /// </summary>
    public async Task<HttpClient> GetHttpClient()
    {
      var accessToken = await GetAccessToken();
      // Each call gets a new client from IHttpClientService and sets the bearer header on it.
      var httpClient = GetBaseHttpClient();
      httpClient.SetBearerToken(accessToken);

      return httpClient;
    }

    void RaiseLoginChangedEvent()
    {
      LoginStatusChanged?.Invoke(this, new LoginStatusChangedEventArgs { IsLoggedIn = IsLoggedIn });
    }

    async Task GuestLogin()
    {
      if (_discovery == null) _discovery = await GetDiscoveryDocument();

      TokenResponse response = await RequestClientCredentialsToken();
      Token = new Token();
      Token.SetTokenReponse(response);
      // Guest tokens are always persisted, even after a user login with keepLoggedIn false.
      _saveAuthToken = true;

      await BlobCache.Secure.InsertObject("jwt", Token);
      RaiseLoginChangedEvent();
    }

    /// <summary>
    /// Token is replaced only after the password grant, the CheckServices call and the
    /// registration-flow check all succeed; if any of them throws, the previous token stays.
    /// </summary>
    public async Task UserLogin(string username, string password, bool keepLoggedIn)
    {
      if (_discovery == null) _discovery = await GetDiscoveryDocument();

      TokenResponse response = await RequestPasswordToken(username, password);

      CustomerService customerService = DependencyService.Resolve<CustomerService>();
      Session session = DependencyService.Resolve<Session>();

      // The new access token goes to CustomerService directly, because Token still holds the
      // previous one at this point.
      customerService.CustomAccessToken = response.AccessToken;

      JalsaLio.Services.Customer.Entities.Customer loginCustomer = await customerService.CheckServices(password);

      var registrationFlowMask = session.GetConfigInt("REGISTRATION_FLOW_MASK", 0);
      var registrationFlowValue = session.GetConfigInt("REGISTRATION_FLOW_VALUE", 0);
      Int32.TryParse(loginCustomer.RegistrationFlow, out int customerRegistrationFlow);
      // Example: with mask 6 and value 2, RegistrationFlow "3" gives 3 & 6 = 2 and is accepted,
      // while "5" gives 4 and is rejected. A null or non-numeric value parses to 0, and with the
      // default mask and value of 0 every customer passes.
      customerRegistrationFlow &= registrationFlowMask;

      if (customerRegistrationFlow != registrationFlowValue)
      {
        throw new Exception(session.GetLabel("REGISTRATION_FLOW_ERROR"));
      }

      Token = new Token();
      Token.SetTokenReponse(response);
      _saveAuthToken = keepLoggedIn;
      if (_saveAuthToken)
      {
        await BlobCache.Secure.InsertObject("jwt", Token);
      }
      else
      {
        // Without keepLoggedIn the token lives only in memory, and the next Init finds nothing
        // stored.
        await BlobCache.Secure.InvalidateObject<Token>("jwt");
      }

      RaiseLoginChangedEvent();
    }

    public async Task UserLogout()
    {
      // Logging out swaps the user token for a fresh, persisted guest token and raises
      // LoginStatusChanged.
      await GuestLogin();
    }

    async Task RefreshUserLogin()
    {
      if (_discovery == null) _discovery = await GetDiscoveryDocument();

      var response = await RequestRefreshToken();

      // A refused refresh leaves no valid token, so the session falls back to a guest login, as an
      // expired token without a refresh token does; the failed response is never applied.
      if (response.IsError)
      {
        await GuestLogin();
        return;
      }
      // A successful refresh updates the existing Token in place and raises no event.
      Token.SetTokenReponse(response);

      if (_saveAuthToken)
        await BlobCache.Secure.InsertObject("jwt", Token);
    }

    async Task<TokenResponse> RequestClientCredentialsToken()
    {
      var client = GetBaseHttpClient();
      var tokenRequest = new ClientCredentialsTokenRequest
      {
        Address = _discovery.TokenEndpoint,
        ClientId = _options.GuestClientId,
        ClientSecret = _options.GuestClientSecret,
        GrantType = _options.GuestGrantType
      };

      TokenResponse response = await client.RequestClientCredentialsTokenAsync(tokenRequest);
      // A failed guest request throws ServiceException with the server's description and leaves
      // Token unchanged.
      if (response.IsError)
      {
        throw new ServiceException(response.ErrorDescription);
      }

      return response;
    }

    async Task<TokenResponse> RequestPasswordToken(string username, string password)
    {
      var client = GetBaseHttpClient();
      var tokenRequest = new PasswordTokenRequest
      {
        Address = _discovery.TokenEndpoint,
        ClientId = _options.UserClientId,
        ClientSecret = _options.UserClientSecret,
        GrantType = _options.UserGrantType,
        UserName = username,
        Password = password
      };

      TokenResponse response = await client.RequestPasswordTokenAsync(tokenRequest);
      // A failed password grant throws before UserLogin changes any state.
      if (response.IsError)
      {
        throw new ServiceException(response.ErrorDescription);
      }

      return response;
    }

    async Task<TokenResponse> RequestRefreshToken()
    {
      var client = GetBaseHttpClient();
      var tokenRequest = new RefreshTokenRequest
      {
        Address = _discovery.TokenEndpoint,
        ClientId = _options.UserClientId,
        ClientSecret = _options.UserClientSecret,
        RefreshToken = Token.RefreshToken
      };

      TokenResponse response = await client.RequestRefreshTokenAsync(tokenRequest);
      // Refresh errors are reported to App Center and returned rather than thrown, so
      // RefreshUserLogin can fall back to a guest login.
      if (response.IsError)
      {
        var crashError = new System.Collections.Generic.Dictionary<string, string>();
        crashError.Add("Message", "Error refreshing token");
        Crashes.TrackError(response.Exception, crashError);
      }

      return response;
    }

    async Task<DiscoveryDocumentResponse> GetDiscoveryDocument()
    {
      var client = GetBaseHttpClient();

      var discoveryDocument = await client.GetDiscoveryDocumentAsync(DiscoverEndpoint);
      if (discoveryDocument.IsError)
      {
        // The exception is rethrown before _discovery is assigned, so the next login or refresh
        // fetches the document again.
        throw discoveryDocument.Exception;
      }
      return discoveryDocument;
    }

    HttpClient GetBaseHttpClient()
    {
      var clientService = DependencyService.Resolve<IHttpClientService>();
      // The IgnoreSslValidation option and the five-minute timeout apply to every auth request and
      // to GetHttpClient.
      return clientService.GetHttpClient(_options.IgnoreSslValidation, TimeSpan.FromMinutes(5));
    }
  }
}
