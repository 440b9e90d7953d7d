/*
 * Shows the signed-in customer by mirroring the customer, loyalty transaction and loyalty values
 * held by AccountService. The constructor copies the current values and subscribes to
 * CustomerChanged. The handler replaces all three whenever that event fires. RefreshAsync runs the
 * base refresh and then awaits AccountService.Update.
 */
using JalsaLio.Common;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Account;
using JalsaLio.Services.Account.Events;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Customer;
using JalsaLio.Services.Customer.Entities;
using JalsaLio.Services.Loyalty.Entities;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Customers
{
    public abstract class CustomerViewModel : BaseShowViewModel<Customer>
    {
        private LoyaltyTransaction loyaltyTransaction;
        private Loyalty loyalty;

        public CustomerViewModel()
        {
            AuthenticationService = DependencyService.Resolve<AuthenticationService>();
            CustomerService = DependencyService.Resolve<CustomerService>();
            AccountService = DependencyService.Resolve<AccountService>();
            AccountService.CustomerChanged += OnAccountServiceCustomerChanged;
            Item = AccountService.Customer;
            LoyaltyTransaction = AccountService.LoyaltyTransaction;
            Loyalty = AccountService.Loyalty;
        }

        protected void OnAccountServiceCustomerChanged(object sender, CustomerChangedEventArgs e)
        {
            Item = e.Customer;
            LoyaltyTransaction = e.LoyaltyTransaction;
            Loyalty = e.Loyalty;
            // CardCode has no setter and is computed from Item, so its change has to be raised by
            // hand whenever Item is replaced.
            RaisePropertyChanged(nameof(CardCode));
        }

        public override async Task RefreshAsync()
        {
            await base.RefreshAsync();
            await AccountService.Update();
        }

        protected AuthenticationService AuthenticationService { get; }

        protected CustomerService CustomerService { get; }

        protected AccountService AccountService { get; }

        public LoyaltyTransaction LoyaltyTransaction
        {
            get => loyaltyTransaction;
            // The setter is private, so this value changes only in the constructor and in the
            // CustomerChanged handler. PropertyChanged is raised only when the new value differs
            // by Equals.
            private set
            {
                if (Equals(loyaltyTransaction, value))
                {
                    return;
                }

                loyaltyTransaction = value;
                RaisePropertyChanged();
            }
        }

        public Loyalty Loyalty
        {
            get => loyalty;
            private set
            {
                if (Equals(loyalty, value))
                {
                    return;
                }

                loyalty = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed on every read; a null Item passes a null card code to GenerateCardQrCode.
        /// </summary>
        public string CardCode => WeltaTixQrCode.GenerateCardQrCode(Item?.CardCode);
    }
}
