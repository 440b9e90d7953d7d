// Stands in for the card-payment SDK behind XPaySDK.Forms.IZenrozoService (the gateway's card screen on
// the phone). Paying is billing, so it answers cancelled, as a user closing the card screen does, unless a
// test's own call (NextPayment) set the outcome of the next payment. Then, as the gateway does, it first
// posts the outcome to urlPost (the servers' server-to-server callback, a form: alias, importo, divisa,
// codTrans, esito OK|KO, codiceEsito, data yyyyMMdd, orario HHmmss, codAut, brand, pan (masked),
// scadenza_pan, nome, cognome, num_contratto, tipoProdotto, mac = SHA-1 hex of
// "codTrans=…esito=…importo=…divisa=…data=…orario=…codAut=…" followed by the MAC key the app passes),
// then answers the app on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using XPaySDK.Forms;

namespace Galdadex.Host
{
    public sealed class CardSdk : IZenrozoService
    {
        /// <summary>The card a test pays with.</summary>
        public sealed class Card
        {
            public string Pan { get; set; } = "4539970000000006";
            public string Brand { get; set; } = "VISA";
            public string Expiry { get; set; } = "203012";
            public string FirstName { get; set; } = "Anna";
            public string LastName { get; set; } = "Rossi";
            public string ProductType { get; set; } = "CREDIT";
        }

        static readonly HttpClient Http = new HttpClient();
        (Card Card, int ResultCode)? _next;

        /// <summary>Payments asked of the SDK, with their outcome.</summary>
        public List<string> Payments { get; } = new List<string>();

        /// <summary>The outcome of the next payment only: paid with the card (result code 0) or refused with the gateway's code.</summary>
        public void NextPayment(Card card, int resultCode = 0) => _next = (card, resultCode);

        public void Pay(string key, string alias, bool prodEnv, string codTrans, string serviceType, string requestType, string contractNumber,
            string group, string urlPost, int amount, bool enableNavigation, Action<ZenrozoResponse> action)
        {
            var next = _next;
            _next = null;
            var outcome = next == null ? "cancelled" : next.Value.ResultCode == 0 ? "paid" : "refused " + next.Value.ResultCode;
            Payments.Add($"{codTrans} {amount} {outcome}");
            Host.Current?.Note($"card payment {amount / 100m:0.00} ({codTrans}): {outcome}");
            if (next == null)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => action(new ZenrozoResponse { IsCanceled = true, CodTrans = codTrans, Amount = amount, ExtraParameters = new Dictionary<string, string>() }));
                return;
            }
            var (card, code) = next.Value;
            var now = DateTime.Now;
            var fields = new Dictionary<string, string>
            {
                ["alias"] = alias, ["importo"] = amount.ToString(), ["divisa"] = "EUR", ["codTrans"] = codTrans,
                ["esito"] = code == 0 ? "OK" : "KO", ["codiceEsito"] = code.ToString(), ["data"] = now.ToString("yyyyMMdd"),
                ["orario"] = now.ToString("HHmmss"), ["codAut"] = code == 0 ? Random.Shared.Next(100000, 999999).ToString() : "",
                ["brand"] = card.Brand, ["pan"] = card.Pan.Substring(0, 6) + new string('*', card.Pan.Length - 10) + card.Pan.Substring(card.Pan.Length - 4),
                ["scadenza_pan"] = card.Expiry, ["nome"] = card.FirstName, ["cognome"] = card.LastName,
                ["num_contratto"] = contractNumber, ["tipoProdotto"] = card.ProductType,
            };
            var signed = string.Concat(new[] { "codTrans", "esito", "importo", "divisa", "data", "orario", "codAut" }.Select(f => f + "=" + fields[f])) + key;
            fields["mac"] = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(signed))).ToLowerInvariant();
            var response = new ZenrozoResponse
            {
                IsValid = code == 0, CodTrans = codTrans, Amount = amount, Brand = card.Brand, CodAuth = fields["codAut"],
                Date = fields["data"], Time = fields["orario"], Mac = fields["mac"], Alias = alias, Currency = "EUR",
                Error = code == 0 ? null : new ZenrozoError { Code = code, Message = "refused" },
                ExtraParameters = fields.Where(f => f.Key is not ("alias" or "importo" or "divisa" or "codTrans" or "data" or "orario" or "codAut" or "brand" or "mac"))
                    .ToDictionary(f => f.Key, f => f.Value),
            };
            Task.Run(async () =>
            {
                try
                {
                    if (!string.IsNullOrEmpty(urlPost))
                        (await Http.PostAsync(urlPost, new FormUrlEncodedContent(fields))).EnsureSuccessStatusCode();
                }
                catch (Exception e) { Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Host.Current?.Note("the gateway's callback failed: " + e.Message)); }
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => action(response));
            });
        }
    }
}
