/*
 * Holds the username and password typed into a login form and checks them through BaseEntity's
 * GetError hook, using labels and the email pattern from Session. Each setter ignores an unchanged
 * value; otherwise it raises OnPropertyChanging, stores the value and runs validation for its
 * field again. ShouldSerialize limits serialization to the two credentials.
 */
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Common.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace JalsaLio.Services.Authentication.Entities
{
  public class Login : BaseEntity
  {
    private readonly Session _session;
    private string username;
    private string password;

    public Login()
    {
      // Session must be registered with DependencyService before any Login is created.
      _session = DependencyService.Resolve<Session>();

      ShouldSerialize = new List<string>() { "Username", "Password" };
    }

    public string Username
    {
      get { return username; }
      set
      {
        if (string.Equals(username, value, System.StringComparison.Ordinal))
          return;

        OnPropertyChanging("Username");
        username = value;
        GetValidationError(FormField.Username);
      }
    }

    public string Password
    {
      get { return password; }
      set
      {
        if (string.Equals(password, value, System.StringComparison.Ordinal))
          return;

        OnPropertyChanging("Password");
        password = value;
        GetValidationError(FormField.Password);
      }
    }

    public override string GetError(string propertyName)
    {
      switch (propertyName)
      {
        case "Username":
          if (string.IsNullOrEmpty(Username))
            return _session.GetLabel("VALIDATION_REQUIRED");
          // Regex.IsMatch accepts a match anywhere in the input unless the configured pattern is
          // anchored.
          if (!Regex.IsMatch(Username, _session.GetConfigString("REGEX_EMAIL")))
            return _session.GetLabel("VALIDATION_EMAIL_INVALID");
          break;
        case "Password":
          if (string.IsNullOrEmpty(Password))
            return _session.GetLabel("VALIDATION_REQUIRED");
          break;
      }
      // Null means no error; other property names always get null.
      return null;
    }
  }
}
