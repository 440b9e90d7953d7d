/*
 * Turns the customer edit view model into a profile page. Commands open the invoice data list and
 * two documents whose file ids come from configuration, and a two-segment control edits the
 * customer's sex through SexIndex. SexIndex reads and writes Item.Sex directly, so it has to be
 * announced again after the base loads the item. ActionInProgress blocks repeated taps on the
 * invoice data navigation. OnSaved does nothing after a save.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Customers;
using JalsaLio.Services.Customer.Entities;
using Syncfusion.XForms.Buttons;
using Galdadex.Mvvm.Account.InvoiceDatas;
using Galdadex.Mvvm.Entities;
using Xamarin.Forms;

namespace Galdadex.Mvvm.Account
{
    public class ProfileViewModel : EditCustomerViewModel
    {
        private bool _actionInProgress;
        private ICommand _openPrivacy;
        private ICommand _openRegulation;
        
        public ProfileViewModel()
        {
            OpenInvoiceData = new Command(async () => {
                await OpenInvoiceDataPage();
            });
            
            OpenPrivacy = new Command(async () =>
            {
                await DoOpenPrivacy();
            });

            OpenRegulation = new Command(async () =>
            {
                await DoOpenRegulation();
            });

            // Segment order matters: index 0 is male and index 1 is female, which matches how
            // SexIndex maps indexes to the enum.
            SexList = new ObservableCollection<SfSegmentItem>
            {
                new SfSegmentItem { Text = Session.GetLabel("PROFILE_MALE") },
                new SfSegmentItem { Text = Session.GetLabel("PROFILE_FEMALE") },
            };
        }

        public bool ActionInProgress
        {
            get { return _actionInProgress; }
            set
            {
                if (_actionInProgress == value)
                {
                    return;
                }

                _actionInProgress = value;
                RaisePropertyChanged(nameof(ActionInProgress));
            }
        }
        public ICommand OpenInvoiceData { get; }

        public ICommand OpenPrivacy 
        { 
	        get => _openPrivacy;
	        protected set {
                
		        if (Equals(_openPrivacy, value))
		        {
			        return;
		        }
		
		        _openPrivacy = value;
		        RaisePropertyChanged(nameof(OpenPrivacy));
	        }
        }

        public ICommand OpenRegulation 
        { 
	        get => _openRegulation;
	        protected set {
                
		        if (Equals(_openRegulation, value))
		        {
			        return;
		        }
		
		        _openRegulation = value;
		        RaisePropertyChanged(nameof(OpenRegulation));
	        }
        }

        public ObservableCollection<SfSegmentItem> SexList { get; }

        public int SexIndex
        {
            get
            {
	            // Uses the enum's numeric value as the segment index. A null Item or null Sex
	            // gives 0, the first segment.
	            return Item?.Sex != null ? (int) Item.Sex : 0;
            }
            set
            {
                // Setting the index it already has returns early and raises no change.
                if (Equals(value, SexIndex))
                {
                    return;
                }
                // With no item the new value is dropped, but the change is still raised. For
                // example, setting 1 with Item null makes the view read the getter again and get
                // 0.
                if (Item != null)
                {
                    // Any index other than 0 maps to Female. For example, 0 gives Male and 1 gives
                    // Female.
                    Item.Sex = value == 0 ? Customer.SexEnum.Male : Customer.SexEnum.Female;
                }
                
				RaisePropertyChanged(nameof(SexIndex));
            }
        }

        public override async Task InitializeAsync()
        {
	        await base.InitializeAsync();
	        // The segments were bound before the item came: show its sex.
	        RaisePropertyChanged(nameof(SexIndex));
        }
        
        private async Task OpenInvoiceDataPage()
        {
            // A second tap during the navigation returns at once instead of pushing the page
            // twice.
            if (ActionInProgress)
            {
                return;
            }
            ActionInProgress = true;

            await NavigationService.NavigateToAsync<InvoiceDatasViewModel>();

            // The flag is cleared only after the navigation task finishes.
            ActionInProgress = false;
        }

        private async Task DoOpenPrivacy()
        {
            // The config value has to be a GUID string, because Guid.Parse throws on anything
            // else.
            var fileId = Guid.Parse(Session.GetConfigString("PRIVACY_FILE_ID"));
            var title = Session.GetLabel("PRIVACY_TITLE");

            // DocumentArgs pairs the file id with the page title that DocumentViewModel shows.
            var args = new DocumentArgs(fileId, title);

            await NavigationService.NavigateToAsync<DocumentViewModel>(args);
        }

        private async Task DoOpenRegulation()
        {
            // Same flow as the privacy document, but with the regulation file id and the
            // PROFILE_REGULATION title.
            var fileId = Guid.Parse(Session.GetConfigString("REGULATION_FILE_ID"));
            var title = Session.GetLabel("PROFILE_REGULATION");

            var args = new DocumentArgs(fileId, title);

            await NavigationService.NavigateToAsync<DocumentViewModel>(args);
        }

        /// <summary>
        /// The body is empty, so nothing happens after a save.
        /// </summary>
        protected override async Task OnSaved()
        {
        }
    }
}
