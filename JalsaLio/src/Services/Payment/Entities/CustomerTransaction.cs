/*
 * Customer-side record of a payment: identifiers, contact data, amounts, invoice details, a
 * completion flag, a status and an optional Transaction object. Every property follows the same
 * setter pattern. A setter that receives the stored value returns at once. Otherwise it calls
 * OnPropertyChanging with the property name, writes the field, and calls NotifyPropertyChanged
 * with the matching PropertyEnum member. TransactionId and Transaction are stored separately, so
 * setting one does not change the other.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Payment.Entities
{
	public class CustomerTransaction : RichEntity
	{
		private Guid customerTransactionId;
		private Guid customerId;
		private Guid brandId;
		private Guid transactionId;
		private string externalId;
		private string fullName;
		private string email;
		private decimal total;
		private decimal discountLoyalty;
		private decimal grandTotal;
		private bool invoice;
		private string invoiceUrl;
		private bool completed;
		private CustomerTransactionStatusEnum customerTransactionStatus;
		private Transaction transaction;

		public Guid CustomerTransactionId
		{
			get => customerTransactionId;
			set
			{
				if (customerTransactionId == value)
					return;

				OnPropertyChanging(nameof(CustomerTransactionId));
				customerTransactionId = value;
				NotifyPropertyChanged(PropertyEnum.CustomerTransactionId);
			}
		}

		public Guid CustomerId
		{
			get => customerId;
			set
			{
				if (customerId == value)
					return;

				OnPropertyChanging(nameof(CustomerId));
				customerId = value;
				NotifyPropertyChanged(PropertyEnum.CustomerId);
			}
		}

		public Guid BrandId
		{
			get => brandId;
			set
			{
				if (brandId == value)
					return;

				OnPropertyChanging(nameof(BrandId));
				brandId = value;
				NotifyPropertyChanged(PropertyEnum.BrandId);
			}
		}

		public Guid TransactionId
		{
			get => transactionId;
			set
			{
				if (transactionId == value)
					return;

				OnPropertyChanging(nameof(TransactionId));
				transactionId = value;
				NotifyPropertyChanged(PropertyEnum.TransactionId);
			}
		}

		public string ExternalId
		{
			get => externalId;
			set
			{
				// string.Equals compares ordinally and treats two nulls as equal, so assigning
				// null to an unset ExternalId raises no change notifications.
				if (string.Equals(externalId, value))
					return;

				OnPropertyChanging(nameof(ExternalId));
				externalId = value;
				NotifyPropertyChanged(PropertyEnum.ExternalId);
			}
		}

		public string FullName
		{
			get => fullName;
			set
			{
				if (string.Equals(fullName, value))
					return;

				OnPropertyChanging(nameof(FullName));
				fullName = value;
				NotifyPropertyChanged(PropertyEnum.FullName);
			}
		}

		public string Email
		{
			get => email;
			set
			{
				if (string.Equals(email, value))
					return;

				OnPropertyChanging(nameof(Email));
				email = value;
				NotifyPropertyChanged(PropertyEnum.Email);
			}
		}

		public decimal Total
		{
			get => total;
			set
			{
				// decimal.Equals compares by value, not scale: with Total at 10.0, assigning 10.00
				// returns here and keeps the stored 10.0.
				if (decimal.Equals(total, value))
					return;

				OnPropertyChanging(nameof(Total));
				total = value;
				NotifyPropertyChanged(PropertyEnum.Total);
			}
		}

		public decimal DiscountLoyalty
		{
			get => discountLoyalty;
			set
			{
				if (decimal.Equals(discountLoyalty, value))
					return;

				OnPropertyChanging(nameof(DiscountLoyalty));
				discountLoyalty = value;
				NotifyPropertyChanged(PropertyEnum.DiscountLoyalty);
			}
		}

		public decimal GrandTotal
		{
			get => grandTotal;
			set
			{
				// None of Total, DiscountLoyalty or GrandTotal is derived from the others in this
				// class; each setter stores only its own value.
				if (decimal.Equals(grandTotal, value))
					return;

				OnPropertyChanging(nameof(GrandTotal));
				grandTotal = value;
				NotifyPropertyChanged(PropertyEnum.GrandTotal);
			}
		}

		public bool Invoice
		{
			get => invoice;
			set
			{
				if (invoice == value)
					return;

				OnPropertyChanging(nameof(Invoice));
				invoice = value;
				NotifyPropertyChanged(PropertyEnum.Invoice);
			}
		}

		public string InvoiceUrl
		{
			get => invoiceUrl;
			set
			{
				if (string.Equals(invoiceUrl, value))
					return;

				OnPropertyChanging(nameof(InvoiceUrl));
				invoiceUrl = value;
				NotifyPropertyChanged(PropertyEnum.InvoiceUrl);
			}
		}

		public bool Completed
		{
			get => completed;
			set
			{
				// Completed is not tied to CustomerTransactionStatus here; setting one leaves the
				// other as it was.
				if (completed == value)
					return;

				OnPropertyChanging(nameof(Completed));
				completed = value;
				NotifyPropertyChanged(PropertyEnum.Completed);
			}
		}

		public CustomerTransactionStatusEnum CustomerTransactionStatus
		{
			get => customerTransactionStatus;
			set
			{
				if (customerTransactionStatus == value)
					return;

				OnPropertyChanging(nameof(CustomerTransactionStatus));
				customerTransactionStatus = value;
				NotifyPropertyChanged(PropertyEnum.CustomerTransactionStatus);
			}
		}

		public enum CustomerTransactionStatusEnum
		{
			/// <summary>
			/// NotPaid is 0, the value a new CustomerTransaction holds before its status is set.
			/// </summary>
			NotPaid = 0,
			Paid = 1,
			Pending = 2
		}

		public Transaction Transaction
		{
			get => transaction;
			set
			{
				// Static object.Equals treats two nulls as equal and otherwise defers to the
				// stored Transaction's Equals, so what counts as unchanged depends on that type.
				if (Equals(transaction, value))
					return;

				OnPropertyChanging(nameof(Transaction));
				transaction = value;
				NotifyPropertyChanged(PropertyEnum.Transaction);
			}
		}

		/// <summary>
		/// Names of the properties CustomerTransaction raises PropertyChanged for.
		/// </summary>
		public enum PropertyEnum
		{
			/// <summary>
			/// Listed alphabetically; a new property needs a member here because its setter must
			/// pass one to NotifyPropertyChanged.
			/// </summary>
			BrandId,
			Completed,
			CustomerId,
			CustomerTransactionId,
			CustomerTransactionStatus,
			DiscountLoyalty,
			Email,
			ExternalId,
			FullName,
			GrandTotal,
			Invoice,
			InvoiceUrl,
			Total,
			Transaction,
			TransactionId,
		}
	}
}
