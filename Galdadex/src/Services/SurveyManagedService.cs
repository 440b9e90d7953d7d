/*
 * Offers the user the newest survey for a store and moment. It fetches the matching surveys, takes
 * the one with the latest Created value, and shows an info alert whose callback opens the survey
 * URL with the customer id appended. On iOS the URL opens through IWebBrowser, on Android the app
 * navigates to SurveyViewModel with the URL and title, and other platforms do nothing.
 * Dependencies come through the constructor, except IWebBrowser, which is resolved when the
 * callback runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Entities;
using JalsaLio.NativeServices;
using JalsaLio.Services;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Survey;
using Galdadex.Mvvm;
using Xamarin.Forms;
namespace Galdadex.Services
{
    class SurveyManagedService
    {
        private readonly Session _session;
        private readonly IAlertService _alertService;
        private readonly SurveyService _surveyService;
        private readonly AuthenticationService _authenticationService;
        private readonly INavigationService _navigationService;

        public SurveyManagedService(Session session,
            IAlertService alertService,
            AuthenticationService authenticationService,
            SurveyService surveyService,
            INavigationService navigationService)
        {
            _session = session;
            _alertService = alertService;
            _surveyService = surveyService;
            _authenticationService = authenticationService;
            _navigationService = navigationService;
        }

        public async Task Show(Guid storeId, JalsaLio.Services.Survey.Entities.Survey.MomentEnum moment, string title)
        {
            try
            {
                // Both filters are sent as strings, and the moment is sent as its integer enum
                // value.
                var response = await _surveyService.GetAll(new RequestOptions().FilterEqual("StoreId", storeId.ToString()).FilterEqual("Moment", ((int)moment).ToString()));
                // A null response, null Data or an empty list leaves survey null, and then nothing
                // is shown.
                var survey = response?.Data?.OrderByDescending(s => s.Created).FirstOrDefault();
                if (survey != null)
                {
                    await _alertService.Show(AlertType.Info, _session.GetLabel("SURVEY_FEEDBACK_MESSAGE"), null, true, () =>
                    {
                        var browser = Xamarin.Forms.DependencyService.Resolve<IWebBrowser>();
                        var userId = _authenticationService.CustomerId.ToString();
                        // The customer id is appended as a query string; for example, a survey Url
                        // ending in /s1 becomes /s1?userId= followed by the id.
                        var url = survey.Url + "?userId=" + userId;

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            browser.Open(url);
                        }
                        else if (Device.RuntimePlatform == Device.Android)
                        {
                            _navigationService.NavigateToAsync<SurveyViewModel>(new SurveyArgs(url, title));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures while fetching or while showing the alert are reported as an error
                // alert with the exception message.
                await _alertService.Show(AlertType.Error, ex.Message);
            }
        }
    }
}
