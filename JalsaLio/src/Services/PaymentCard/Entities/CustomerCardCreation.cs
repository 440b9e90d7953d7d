/*
 * Request body that PaymentCardService.CreateForCustomer posts to create a card. Newtonsoft.Json
 * writes NumContratto and ScadenzaPan under the snake_case keys given in their JsonProperty
 * attributes. The other properties follow the serializer's configured naming. Amount is an
 * integer, and the date and time travel as strings.
 */
using System;
using Newtonsoft.Json;

namespace JalsaLio.Services.PaymentCard.Entities
{
    public class CustomerCardCreation
    {
        public Guid BrandId { get; set; }
        public string Pan { get; set; }
        public string Brand { get; set; }
        public string CodTrans { get; set; }
        public string CodAuth { get; set; }
        public string CodiceConvenzione { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public int Amount { get; set; }
        public string TipoTransazione { get; set; }
        public string Regione { get; set; }
        public string Nazionalita { get; set; }
        [JsonProperty("num_contratto")]
        public string NumContratto { get; set; }
        public string TipoProdotto { get; set; }
        [JsonProperty("scadenza_pan")]
        public string ScadenzaPan { get; set; }
        public string HolderName { get; set; } 
    }
}
