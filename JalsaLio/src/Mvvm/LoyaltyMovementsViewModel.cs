/*
 * Pages loyalty movements from the loyalty service, turning the list base class's page number and
 * page size filters into an offset-and-count request; selecting a movement does nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Loyalty;
using JalsaLio.Services.Loyalty.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{
	public class LoyaltyMovementsViewModel: BaseListViewModel<LoyaltyMovement>
	{
		public LoyaltyMovementsViewModel()
		{
			this.LoyaltyService = DependencyService.Resolve<LoyaltyService>();
		}

		protected LoyaltyService LoyaltyService { get; }

		protected override async Task<PaginationResponse<List<LoyaltyMovement>>> GetItems(RequestOptions requestOptions)
		{
			var pn = requestOptions.FilterItems["pageNumber"];
			var ps = requestOptions.FilterItems["pageSize"];

			// TryParse leaves 0 when the text is not a number, so bad or empty values fall back to
			// page 1 and size 20 below.
			int.TryParse(pn, out int pageNumber);
			int.TryParse(ps, out int pageSize);

			if (pageNumber == 0)
			{
				pageNumber = 1;
			}

			if (pageSize == 0)
			{
				pageSize = 20;
			}

			// Converts the 1-based page to an offset: page 3 with size 20 asks for 20 items
			// starting at 40.
			var list = await this.LoyaltyService.GetMovements((pageNumber - 1) * pageSize, pageSize);
			// HasNext is true only when a full page came back; a null list makes the lifted
			// comparison false, ending paging.
			return new PaginationResponse<List<LoyaltyMovement>>
			{
				Data = list,
				Pagination = new Pagination()
				{
					HasNext = list?.Count >= pageSize
				}
			};
		}

		protected override Task OnItemSelected(LoyaltyMovement item)
		{
			return Task.CompletedTask;
		}
	}
}
