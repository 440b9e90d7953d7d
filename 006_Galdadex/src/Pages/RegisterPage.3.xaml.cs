using Chef.Models;
using JalsaLio;
using JalsaLio.Components.Bases;
using JalsaLio.Mvvm;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Customer.Entities;
using Galdadex.Components;
using Galdadex.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegisterPage : BasePage
	{
	}
}
