using JalsaLio.Entities;
using JalsaLio.Models.Entities.Items;
using JalsaLio.Services.Order.Entities;
using JalsaLio.Services.Payment.Entities;
using Galdadex.Helpers;
using Galdadex.ControlTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.Payments
{
    public partial class EditTransactionPage : BasePage
    {
    }
}
