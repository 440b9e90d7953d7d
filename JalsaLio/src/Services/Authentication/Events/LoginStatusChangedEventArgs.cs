/*
 * Carries the IsLoggedIn value sent with AuthenticationService's LoginStatusChanged event.
 */
using System;
namespace JalsaLio.Services.Authentication.Events
{
  public class LoginStatusChangedEventArgs : EventArgs
  {
    public bool IsLoggedIn { get; set; }
  }
}
