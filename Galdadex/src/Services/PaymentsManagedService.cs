/*
 * Starts the payment gateway for two flows and turns its callback response into app data. AddCard
 * registers a card with a zero-amount request, saves it through PaymentCardService and adds it to
 * the caller's collection. Pay charges an amount for a store and hands a PaymentResult to the
 * caller's action. Both read the environment flag, the API and MAC key maps and the group code
 * from the Session config, record the request parameters with App Center, then call
 * IZenrozoService.Pay. GetMessage turns the response outcome code into a session label. Services
 * are resolved on each call, so the class holds no state.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services;
using JalsaLio.Services.Payment.Entities;
using JalsaLio.Services.PaymentCard;
using JalsaLio.Services.PaymentCard.Entities;
using Microsoft.AppCenter.Crashes;
using MiniGuids;
using Newtonsoft.Json;
using XPaySDK.Forms;
using Xamarin.Forms;
using System.Collections.Generic;

namespace Galdadex.Services
{
    public class PaymentsManagedService
    {

        /// <summary>
        /// The saved card is appended to cards inside the gateway callback, so the caller sees the
        /// result through the collection, not through a return value. A cancelled response adds
        /// nothing and shows nothing, and a failed one shows an alert.
        /// </summary>
        public void AddCard(ObservableCollection<CustomerCard> cards)
        {
            var zenrozoService = DependencyService.Resolve<IZenrozoService>();
            var session = DependencyService.Resolve<Session>();
            var options = DependencyService.Resolve<Options>();
            var paymentCardService = DependencyService.Resolve<PaymentCardService>();
            var alertService = DependencyService.Resolve<IAlertService>();

            // This catch covers config reading, JSON parsing, key lookup and the Pay call itself;
            // failures inside the callback are handled by the callback's own catch.
            try
            {

                // Only an ZENROZO_ENV value of 0 selects production; any other value selects the test
                // environment.
                var prodEnv = session.GetConfigInt("ZENROZO_ENV") == 0 ? true : false;

                var configAddCardApiKeys = session.GetConfigString("ZENROZO_API_KEY_CREATE_CONTRACT_LIST");
                var configAddCardMacKeys = session.GetConfigString("ZENROZO_MAC_KEY_CREATE_CONTRACT_LIST");
                var groupCode = session.GetConfigString("ZENROZO_GROUP_CODE", string.Empty);

                // Each key config must be a JSON object of strings keyed by store id or "*";
                // invalid JSON throws here and reaches the outer catch.
                var apiKeys = JsonConvert.DeserializeObject<Dictionary<string, string>>(configAddCardApiKeys);
                var macKeys = JsonConvert.DeserializeObject<Dictionary<string, string>>(configAddCardMacKeys);

                // AddCard reads only the "*" entry and ignores per-store entries; if "*" is
                // missing, the indexer throws KeyNotFoundException and the outer catch shows its
                // message.
                var alias = apiKeys["*"]; 
                var secret = macKeys["*"];

                // Each attempt gets new MiniGuid values for the transaction code and contract
                // number, which are converted to strings where they are passed on.
                var codTrans = MiniGuid.NewGuid(); 
                var contractNumber = MiniGuid.NewGuid();
                Dictionary<string, string> props = new Dictionary<string, string>();
                props.Add("alias", alias);
                props.Add("prodEnv", prodEnv.ToString());
                props.Add("codTrans", (string)codTrans);
                props.Add("contractNumber", (string)contractNumber);
                props.Add("group", groupCode);
                // A PaymentException is created but not thrown; tracking it sends props to App
                // Center as a record of the request, and the MAC secret is not among the
                // properties.
                Crashes.TrackError(new PaymentException("Track add card"), props, null);
                // The request carries amount 0, an empty post URL, the "paga_oc3d" service and the
                // "PP" request type, tied to the new contract number. The callback is async
                // because saving the card awaits the server.
                zenrozoService.Pay(secret, alias, prodEnv, (string)codTrans, "paga_oc3d", "PP", (string)contractNumber, groupCode, string.Empty, amount: 0, false, async response =>
                {
                    try
                    {
                        // A cancelled response ends the flow with no alert and no card.
                        if (response.IsCanceled)
                        {
                            return;
                        }

                        // TryGetValue leaves a missing parameter as null, so absent fields reach
                        // CustomerCardCreation as null instead of throwing.
                        response.ExtraParameters.TryGetValue("codiceConvenzione", out var codiceConvenzione);
                        response.ExtraParameters.TryGetValue("nazionalita", out var nazionalita);
                        response.ExtraParameters.TryGetValue("tipoTransazione", out var tipoTransazione);
                        response.ExtraParameters.TryGetValue("regione", out var regione);
                        response.ExtraParameters.TryGetValue("num_contratto", out var numContratto);
                        response.ExtraParameters.TryGetValue("tipoProdotto", out var tipoProdotto);
                        response.ExtraParameters.TryGetValue("scadenza_pan", out var scadenzaPan);
                        response.ExtraParameters.TryGetValue("nome", out var nome);
                        response.ExtraParameters.TryGetValue("cognome", out var cognome);
                        response.ExtraParameters.TryGetValue("codiceEsito", out var codiceEsitoStr);



                        // codice stays null when codiceEsito is missing or is not an integer; for
                        // example, "abc" fails TryParse.
                        int? codice = null;
                        if (int.TryParse(codiceEsitoStr, out var codice2))
                        {
                            codice = codice2;
                        }
                        // A failed response with no outcome code, or with 0 and no error code,
                        // gets 406, so the user is given the generic failure message.
                        if (!response.IsValid && (!codice.HasValue || (codice == 0 && (response.Error?.Code == null || response.Error?.Code == 0))))
                        {
                            // Example: IsValid false, codiceEsito "0" and a null Error give 406.
                            // With Error.Code 5 and codiceEsito "0", codice stays 0 and the
                            // message is the ZENROZO_MESSAGE_0 label.
                            codice = 406;
                        }

                        // The message is looked up even for valid responses, but in this flow it
                        // is shown only on failure.
                        var message = GetMessage(session, codice.Value);

                        if (!response.IsValid)
                        {
                            await alertService.Show(AlertType.Error, message);
                            return;
                        }


                        // This merges the gateway fields with the app's BrandId. The pan entry is
                        // read with the indexer, so a response without it throws into the catch
                        // below. HolderName joins nome and cognome with a space; if both are
                        // missing it is a single space, because null concatenates as empty.
                        var cardCreation = new CustomerCardCreation
                        {

                            BrandId = options.BrandId,
                            Pan = response.ExtraParameters["pan"],
                            Brand = response.Brand,
                            CodTrans = response.CodTrans,
                            CodAuth = response.CodAuth,
                            CodiceConvenzione = codiceConvenzione,
                            Date = response.Date,
                            Time = response.Time,
                            Amount = response.Amount,
                            TipoTransazione = tipoTransazione,
                            Regione = regione,
                            Nazionalita = nazionalita,
                            NumContratto = numContratto,
                            TipoProdotto =tipoProdotto,
                            ScadenzaPan = scadenzaPan,
                            HolderName = nome + " " + cognome
                        };

                        // The card is added to cards only after server creation succeeds; if
                        // creation fails, the Add is skipped and the exception message is shown.
                        var card = await paymentCardService.CreateForCustomer(cardCreation);
                        cards.Add(card);
                    }
                    catch (Exception ex)
                    {
                        // Any failure in parsing, message lookup or card creation is tracked under
                        // the same label as a setup failure, and its message is shown to the user.
                        var properties = new Dictionary<string, string>
                            { { "Message", "Cannot initialize XPAY" } };
                        Crashes.TrackError(ex, properties);
                        await alertService.Show(AlertType.Error, ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                // Setup failures, such as invalid JSON in the key config, are tracked and their
                // message is shown.
                var properties = new Dictionary<string, string>
                    { { "Message", "Cannot initialize XPAY" } };
                Crashes.TrackError(ex, properties);
                alertService.Show(AlertType.Error, ex.Message);
            }
        }

        /// <summary>
        /// Nothing in the returned Task awaits the gateway callback. The outcome reaches the caller
        /// only through action, as result, IsValid and message. A cancelled payment never invokes
        /// action.
        /// </summary>
        public async Task Pay(string codTrans, int amount, string contractNumber, Guid storeId, Action<PaymentResult, bool, string> action)
        {
            var zenrozoService = DependencyService.Resolve<IZenrozoService>();
            var session = DependencyService.Resolve<Session>();
            var endpoints = DependencyService.Resolve<Endpoints>();
            var options = DependencyService.Resolve<Options>();
            var alertService = DependencyService.Resolve<IAlertService>();

            try
            {
                var prodEnv = session.GetConfigInt("ZENROZO_ENV") == 0 ? true : false;

                var configApiKeys = session.GetConfigString("ZENROZO_API_KEY_CREATE_CONTRACT_LIST");
                var configMacKeys = session.GetConfigString("ZENROZO_MAC_KEY_CREATE_CONTRACT_LIST");
                var groupCode = session.GetConfigString("ZENROZO_GROUP_CODE", string.Empty);
            
                var apiKeys = JsonConvert.DeserializeObject<Dictionary<string, string>>(configApiKeys);
                var macKeys = JsonConvert.DeserializeObject<Dictionary<string, string>>(configMacKeys);

                // An entry keyed by storeId.ToString(), the default lower-case hyphenated Guid
                // form, overrides "*". For example, maps holding only "*" use the same alias and
                // secret for every store. A map missing both keys throws KeyNotFoundException,
                // which the catch handles.
                var alias = apiKeys.ContainsKey(storeId.ToString()) ? apiKeys[storeId.ToString()] : apiKeys["*"];
                var secret = macKeys.ContainsKey(storeId.ToString()) ? macKeys[storeId.ToString()] : macKeys["*"];
                // Null is normalized to empty. An empty contract number sends empty service and
                // request types, and any other value sends "paga_oc3d" and "PR".
                if (string.IsNullOrEmpty(contractNumber)) contractNumber = string.Empty;
                var serviceType = string.IsNullOrEmpty(contractNumber) ? string.Empty : "paga_oc3d";
                var requestType = string.IsNullOrEmpty(contractNumber) ? string.Empty : "PR";
                // Unlike AddCard, payments pass a post URL built from the payment service endpoint
                // and the API version.
                var urlPost = $"{endpoints.PaymentService}/api/{options.ApiVersion}/zenrozo/paymentReceiver";

                Dictionary<string, string> props = new Dictionary<string, string>();
                props.Add("alias", alias);
                props.Add("prodEnv", prodEnv.ToString());
                props.Add("codTrans", codTrans);
                props.Add("contractNumber", contractNumber);
                props.Add("group", groupCode);
                props.Add("serviceType", serviceType);
                props.Add("requestType", requestType );
                props.Add("amount", amount.ToString());
                props.Add("storeId", storeId.ToString());
                props.Add("urlPost", urlPost);

                // This is the same request record as in AddCard, here with amount, store, service
                // and request types, and post URL added.
                Crashes.TrackError(new PaymentException("Track payment"), props, null);
                zenrozoService.Pay(secret, alias, prodEnv, codTrans, serviceType, requestType, contractNumber, groupCode, urlPost, amount, false, response =>
                {
                    // Cancelled payments return before action is invoked, so the caller gets no
                    // callback at all.
                    if (response.IsCanceled)
                    {
                        return;
                    }

                    DateTime? transactionDate = null;

                    try
                    {
                        // Date and time are parsed with the invariant culture. A bad value is
                        // tracked and leaves transactionDate null, and the rest of the result is
                        // still built. Time uses the TimeSpan "hhmmss" format, so "143005" becomes
                        // 14:30:05.
                        var date = string.IsNullOrEmpty(response.Date) ? (DateTime?)null : DateTime.ParseExact(response.Date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                        var time = string.IsNullOrEmpty(response.Time) ? (TimeSpan?)null : TimeSpan.ParseExact(response.Time, "hhmmss", System.Globalization.CultureInfo.InvariantCulture);
                        // A timestamp is set only when both parts are present; a date without a
                        // time leaves transactionDate null.
                        if (date != null && time != null)
                        {
                            transactionDate = date.Value.Add(time.Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }

                    response.ExtraParameters.TryGetValue("codiceConvenzione", out var codiceConvenzione);
                    response.ExtraParameters.TryGetValue("nazionalita", out var nazionalita);
                    response.ExtraParameters.TryGetValue("tipoTransazione", out var tipoTransazione);
                    response.ExtraParameters.TryGetValue("regione", out var regione);
                    response.ExtraParameters.TryGetValue("codiceEsito", out var codiceEsitoStr);
                    int? codice = null;
                    if (int.TryParse(codiceEsitoStr, out var codice2))
                    {
                        codice = codice2;
                    }
                    if (!response.IsValid && (!codice.HasValue || (codice == 0 && (response.Error?.Code == null || response.Error?.Code == 0))))
                    {
                        codice = 406;
                    }

                    // Unlike AddCard, the message is passed to action for both outcomes, so the
                    // caller decides whether to show it.
                    var message = GetMessage(session, codice.Value);

                    // CodiceEsito holds the possibly substituted 406, while CodiceErrore is the
                    // raw Error code, which is null when the response has no Error.
                    var paymentResult = new PaymentResult
                    {
                        ShortTransactionCode = response.CodTrans,
                        CodAuth = response.CodAuth,
                        CodiceConvenzione = codiceConvenzione,
                        Nazionalita = nazionalita,
                        TipoTransazione = tipoTransazione,
                        Regione = regione,
                        TransactionDate = transactionDate,
                        CodiceEsito = codice,
                        CodiceErrore = response.Error?.Code
                    };

                    // When action is null, the result is built and then dropped.
                    action?.Invoke(paymentResult, response.IsValid, message);
                });
            }
            catch (Exception ex)
            {
                // Only setup failures reach this catch; they are tracked and shown as an alert,
                // and action is not invoked.
                var properties = new Dictionary<string, string>
                    { { "Message", "Cannot initialize XPAY" } };
                Crashes.TrackError(ex, properties);
                await alertService.Show(AlertType.Error, ex.Message);
            }
        }


        /// <summary>
        /// Gestisce i codici messaggio sulla base di quanto previsto dall'app app.nexiop.it
        /// </summary>
        private static string GetMessage(Session session, int codiceEsito)
        {
            // Codes not listed, including 406 itself, all use the generic ZENROZO_MESSAGE_406 label.
            // Labels come from the session, so the texts are configured per language rather than
            // held here.
            switch (codiceEsito)
            {
                // Codes 105 to 107 and 123 to 128 have no case, so they fall to the default like
                // any other unlisted value.
                case 0:
                    return session.GetLabel("ZENROZO_MESSAGE_0");

                case 20:
                    return session.GetLabel("ZENROZO_MESSAGE_20");
                //1XX - Esito negativo
                case 101:
                    return session.GetLabel("ZENROZO_MESSAGE_101");
                case 102:
                    return session.GetLabel("ZENROZO_MESSAGE_102");
                case 103:
                    return session.GetLabel("ZENROZO_MESSAGE_103");
                case 104:
                    return session.GetLabel("ZENROZO_MESSAGE_104");
                case 108:
                    return session.GetLabel("ZENROZO_MESSAGE_108");
                case 109:
                    return session.GetLabel("ZENROZO_MESSAGE_109");
                case 110:
                    return session.GetLabel("ZENROZO_MESSAGE_110");
                case 111:
                    return session.GetLabel("ZENROZO_MESSAGE_111");
                case 112:
                    return session.GetLabel("ZENROZO_MESSAGE_112");
                case 113:
                    return session.GetLabel("ZENROZO_MESSAGE_113");
                case 114:
                    return session.GetLabel("ZENROZO_MESSAGE_114");
                case 115:
                    return session.GetLabel("ZENROZO_MESSAGE_115");
                case 116:
                    return session.GetLabel("ZENROZO_MESSAGE_116");
                case 117:
                    return session.GetLabel("ZENROZO_MESSAGE_117");
                case 118:
                    return session.GetLabel("ZENROZO_MESSAGE_118");
                case 119:
                    return session.GetLabel("ZENROZO_MESSAGE_119");
                case 120:
                    return session.GetLabel("ZENROZO_MESSAGE_120");
                case 121:
                    return session.GetLabel("ZENROZO_MESSAGE_121");
                case 122:
                    return session.GetLabel("ZENROZO_MESSAGE_122");

                case 129:
                    return session.GetLabel("ZENROZO_MESSAGE_129");

                //4XX - Esito con errore di sistema
                case 400:
                    return session.GetLabel("ZENROZO_MESSAGE_400");
                case 401:
                    return session.GetLabel("ZENROZO_MESSAGE_401");
                case 402:
                    return session.GetLabel("ZENROZO_MESSAGE_402");
                case 403:
                    return session.GetLabel("ZENROZO_MESSAGE_403");
                case 404:
                    return session.GetLabel("ZENROZO_MESSAGE_404");
                case 405:
                    return session.GetLabel("ZENROZO_MESSAGE_405");
                case 407:
                    return session.GetLabel("ZENROZO_MESSAGE_407");
                default:
                    return session.GetLabel("ZENROZO_MESSAGE_406");
            }
        }
    }
}
