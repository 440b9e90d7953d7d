/*
 * Edits the customer's own profile with an optional password change; deleting is a no-op.
 */
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Customer;
using JalsaLio.Services.Customer.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Customers
{
    public abstract class EditCustomerViewModel : BaseEditViewModel<Customer>
    {
        public EditCustomerViewModel()
        {
            CustomerService = DependencyService.Resolve<CustomerService>();
        }

        protected CustomerService CustomerService { get; }

        protected override async Task<Customer> SaveItem(Customer item)
        {
            // The password is changed first, and only when a new one was typed; if ChangePassword
            // throws, the profile is not saved either. The three password fields are then cleared,
            // so SaveForCustomer receives them as null.
            if (!string.IsNullOrEmpty(item.NewPassword))
            {
                await CustomerService.ChangePassword(item.OldPassword, item.NewPassword);
                item.OldPassword = null;
                item.NewPassword = null;
                item.RepeatNewPassword = null;
            }

            await CustomerService.SaveForCustomer(item);

            return item;
        }

        /// <summary>
        /// Deleting from this view model does nothing and completes at once.
        /// </summary>
        protected override Task DeleteItem(Customer item)
        {
            return Task.CompletedTask;
        }
    }
}
