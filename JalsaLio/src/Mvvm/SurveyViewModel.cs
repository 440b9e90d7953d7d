/*
 * Holds the title and URL shown on a survey screen, taken from SurveyArgs navigation data. The
 * constructor resolves SurveyService and AuthenticationService and exposes them to derived
 * classes. Moment and StoreId are protected, so only derived classes can set them. Like Item, they
 * raise a change notification only when the value actually differs.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Mvvm.Entities;
using JalsaLio.Services.Survey;
using JalsaLio.Services.Survey.Entities;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using static JalsaLio.Services.Survey.Entities.Survey;

namespace JalsaLio.Mvvm
{
    public class SurveyViewModel : BaseViewModel
    {
        #region Services

        protected SurveyService SurveyService { get; }
        protected Services.Authentication.AuthenticationService AuthenticationService { get; }

        #endregion

        #region Commands & Props

        private MomentEnum _moment;
        protected MomentEnum Moment
        {
            get => _moment; set
            {
                if (_moment == value) return;
                _moment = value;
                RaisePropertyChanged(nameof(Moment));
            }
        }

        private Guid _storeId;
        protected Guid StoreId
        {
            get => _storeId; set
            {
                if (_storeId == value) return;
                _storeId = value;
                RaisePropertyChanged(nameof(StoreId));
            }
        }

        /// <summary>
        /// Compared with object.Equals, so assigning the same reference, or a value that Survey's
        /// Equals treats as equal, raises nothing.
        /// </summary>
        private Survey _item;
        public Survey Item
        {
            get => _item; set
            {
                if (object.Equals(_item, value)) return;
                _item = value;
                RaisePropertyChanged(nameof(Item));
            }
        }

        private string _title;
        public string Title
        {
            get => _title; set
            {
                if (string.Equals(_title, value)) return;
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        private string _url;
        public string Url
        {
            get => _url; set
            {
                if (string.Equals(_url, value)) return;
                _url = value;
                RaisePropertyChanged(nameof(Url));
            }
        }

        #endregion
        #region Initialization

        public SurveyViewModel()
        {
            SurveyService = DependencyService.Resolve<SurveyService>();
            AuthenticationService = DependencyService.Resolve<Services.Authentication.AuthenticationService>();
        }

        #endregion
        #region Prepare
        /// <summary>
        /// Navigation data of any other type leaves Title and Url unchanged. They are assigned
        /// before the base preparation runs.
        /// </summary>
        public override async Task PrepareAsync(object navigationData)
        {
            if (navigationData is SurveyArgs navigationEntity)
            {
                Title = navigationEntity.Title;
                Url = navigationEntity.Url;
            }

            await base.PrepareAsync(navigationData);
        }
        #endregion


    }
}
