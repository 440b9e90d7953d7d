/*
 * Client for the payment service's transaction routes, built on CrudService with brand filtering
 * switched on. Reads go through Get and GetList. Table actions such as join, item selection,
 * locking, checkout and payment registration are POSTs with a null second argument and every
 * parameter formatted into the route. Alongside these, a per-device Akavache UserAccount entry
 * keyed by pin records which transaction id was joined for that pin.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Web;
using Akavache;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Payment.Entities;

namespace JalsaLio.Services.Payment
{
	public class PaymentService : CrudService<Transaction>
	{
		protected override string Endpoint => Endpoints.PaymentService;
		protected override string Entity => "transaction";
		protected override bool FilterBrand => true;

		public async Task<Transaction> GetForCustomer(Guid guid)
		{
			return await Get<Transaction>("transaction/forCustomer", guid);
		}

		public async Task<PaginationResponse<List<Transaction>>> GetAllForCustomer(RequestOptions options)
		{
			return await GetList<Transaction>("transaction/forCustomer", options);
		}

		public async Task<PaginationResponse<List<CustomerTransaction>>> GetAllTransactionForCustomer(RequestOptions options)
		{
			return await GetList<CustomerTransaction>("customerTransaction/forCustomer", options);
		}

		public async Task<Transaction> GetByPin(string pin)
		{
			// The pin goes into the request unencoded, unlike the QR code below, which uses the
			// same route.
			return await Get<Transaction>($"transaction/table/getByPin/{Options.BrandId}", pin);
		}

		public async Task<Transaction> GetByQrCode(string code)
		{
			// UrlEncode keeps characters in a raw code such as '/' or '?' from breaking the URL; a
			// space becomes '+'.
			return await Get<Transaction>($"transaction/table/getByPin/{Options.BrandId}", HttpUtility.UrlEncode(code));
		}

		public async Task<Transaction> Join(Guid transactionId, bool force)
		{
			// A bool interpolates as True or False, so force=true yields .../join/{id}/True.
			return await Post<Transaction>($"transaction/table/join/{transactionId}/{force}", null);
		}

		public async Task<Transaction> SelectItem(Guid transactionId, Guid itemId)
		{
			return await Post<Transaction>($"transaction/table/selectItem/{transactionId}/{itemId}", null);
		}

		public async Task<Transaction> LockItemsForPayment(Guid transactionId)
		{
			return await Post<Transaction>($"transaction/table/lockItemsForPayment/{transactionId}", null);
		}

		public async Task<Transaction> UnlockItems(Guid transactionId)
		{
			return await Post<Transaction>($"transaction/table/unlockItems/{transactionId}", null);
		}

		public async Task<Transaction> Exit(Guid transactionId)
		{
			return await Post<Transaction>($"transaction/table/exit/{transactionId}", null);
		}

		public async Task<Transaction> SelectAllItems(Guid transactionId, bool onlyUnselected)
		{
			return await Post<Transaction>($"transaction/table/selectAllItems/{transactionId}/{onlyUnselected}", null);
		}

		public async Task<Transaction> Checkout(Guid transactionId, bool applyDiscount, bool requestInvoice)
		{
			return await Post<Transaction>($"transaction/table/checkout/{transactionId}/{applyDiscount}/{requestInvoice}", null);
		}

		public async Task<Changes> CheckForChanges(Guid transactionId)
		{
			return await Post<Changes>($"transaction/table/checkForChanges/{transactionId}", null);
		}

		public async Task<CardTransaction> PrepareCardTransaction(Guid transactionId, Guid? customerCardId, Guid? customerInvoiceDataId)
		{
			var customerCardIdString = customerCardId?.ToString() ?? "null";
			var customerInvoiceDataIdString = customerInvoiceDataId?.ToString() ?? "null";
			// A missing id is sent as the literal text null, e.g. customerCardId=null.
			return await Post<CardTransaction>($"cardTransaction/forCustomer/{transactionId}?customerCardId={customerCardIdString}&customerInvoiceDataId={customerInvoiceDataIdString}", null);
		}

		public async Task RegisterPayment(Guid transactionId, Guid cardTransactionId, PaymentResult paymentResult)
		{
			await Post($"transaction/table/registerPayment/{transactionId}/{cardTransactionId}", null, paymentResult);
		}

		public async Task<TableDiscountLoyalty> CalculateDiscount(Guid transactionId)
		{
			// Unlike the other table routes, the id travels in the query string.
			return await Get<TableDiscountLoyalty>($"transaction/table/calculateDiscount?transactionId={transactionId}");
		}

		public async Task AddTransactionJoined(string pin, Guid transactionId)
		{
			// One entry per pin: a later call for the same pin overwrites the earlier transaction
			// id and restarts the 30-day expiry.
			await BlobCache.UserAccount.InsertObject($"joined_{pin}", transactionId, TimeSpan.FromDays(30));
		}

		public async Task<bool> IsTransactionJoined(string pin, Guid transactionId)
		{
			try
			{
				// Akavache throws when the key is missing or expired; the catch turns that, and
				// any other failure, into false.
				var joined = await BlobCache.UserAccount.GetObject<Guid?>($"joined_{pin}");
				return joined == transactionId;
			}
			catch
			{
				return false;
			}
		}

		public async Task DeleteTransactionJoined(string pin)
		{
			try
			{
				// Any exception is swallowed, so the task completes normally even for a pin with
				// no entry.
				await BlobCache.UserAccount.InvalidateObject<Guid>($"joined_{pin}");
			}
			catch { }
		}
	}
}
