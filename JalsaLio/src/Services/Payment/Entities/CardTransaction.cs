/*
 * Payment entity holding only a card transaction id; its setter ignores an unchanged value and
 * otherwise calls OnPropertyChanging with the name, stores it, then NotifyPropertyChanged with the
 * enum member.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Payment.Entities
{
	public class CardTransaction : RichEntity
	{
		private Guid cardTransactionId;
		public Guid CardTransactionId
		{
			get => cardTransactionId;
			set
			{
				if (cardTransactionId == value)
					return;

				OnPropertyChanging(nameof(CardTransactionId));
				cardTransactionId = value;
				NotifyPropertyChanged(PropertyEnum.CardTransactionId);
			}
		}

		/// <summary>
		/// Names of the properties CardTransaction raises PropertyChanged for.
		/// </summary>
		public enum PropertyEnum
		{
			CardTransactionId,
		}
	}
}
