/*
 * Tests BaseService through ContentService, TakeAwayService and ReservationService without a
 * network. The constructor points Xamarin.Forms' DependencyResolver at a dictionary of hand-built
 * services, including an HttpClientService whose clients all send through one RecordingHandler.
 * Each test first sets the canned answer with Respond, then calls a service and checks the
 * captured request, the body text or the thrown ServiceException. Dispose writes the earlier
 * resolver back into DependencyResolver's static field, because that field is shared by every test
 * in the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.NativeServices;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Authentication.Entities;
using JalsaLio.Services.Content;
using JalsaLio.Services.Reservation;
using JalsaLio.Services.Reservation.Entities;
using JalsaLio.Services.TakeAway;
using JalsaLio.Services.TakeAway.Entities;
using Xamarin.Forms.Internals;
using Xunit;

namespace Galdadex.Tests
{
    /// <summary>
    /// BaseService's request building and error reading, through real services over an HTTP
    /// handler that records the request and answers what the test gives.
    /// </summary>
    public class BaseServiceTests : IDisposable
    {
        /// <summary>
        /// The resolver function is held in a non-public static field of DependencyResolver. It is
        /// located as the first such field whose type name starts with Func, so the lookup does not
        /// depend on the field's name.
        /// </summary>
        static readonly FieldInfo ResolverField = typeof(DependencyResolver).GetFields(BindingFlags.Static | BindingFlags.NonPublic)
            .First(f => f.FieldType.Name.StartsWith("Func"));

        /// <summary>
        /// Field initializers run before the constructor body, so this captures the resolver that
        /// was in effect before ResolveUsing below replaces it.
        /// </summary>
        readonly object _previousResolver = ResolverField.GetValue(null);
        /// <summary>
        /// Each test instance gets a new BrandId. The paging test expects it back in the query as
        /// brandId.
        /// </summary>
        readonly Options _options = new Options { BrandId = Guid.NewGuid() };
        readonly RecordingHandler _handler = new RecordingHandler();

        public BaseServiceTests()
        {
            // Each service has its own path prefix, so the assertions can tell from the path which
            // endpoint was used. No request reaches these hosts, because every HttpClient sends
            // through _handler.
            var endpoints = new Endpoints { CoreService = "http://127.0.0.1:9/core", PaymentService = "http://127.0.0.1:9/payment", AuthenticationService = "http://127.0.0.1:9/auth" };
            var authentication = new AuthenticationService(endpoints, _options);
            // A stored, unexpired token, so no login request is made.
            typeof(AuthenticationService).GetProperty("Token", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(authentication, new Token { AccessToken = "token", ExpiresDateTime = DateTime.UtcNow.AddHours(1) });
            // Only these five types resolve. The lambda below returns null for any other type.
            var services = new Dictionary<Type, object>
            {
                [typeof(Options)] = _options,
                [typeof(Endpoints)] = endpoints,
                [typeof(Session)] = new Session(_options),
                [typeof(AuthenticationService)] = authentication,
                [typeof(IHttpClientService)] = new HttpClientService(_handler),
            };
            DependencyResolver.ResolveUsing(type => services.TryGetValue(type, out var service) ? service : null);
        }

        public void Dispose()
        {
            // xUnit disposes each test's class instance after that test, so the resolver is
            // restored even when an assertion has failed.
            ResolverField.SetValue(null, _previousResolver);
        }

        [Fact]
        public async Task GetAll_sends_filters_paging_brand_and_sort_and_reads_the_pagination_header()
        {
            // The header value is JSON with backslash-escaped quotes, such as
            // {\"TotalCount\":21,...}. TotalPages 2 and HasNext true must still be read from it.
            _handler.Respond(HttpStatusCode.OK, "[{\"Title\":\"a\"}]",
                ("OTApi-Pagination", "{\\\"TotalCount\\\":21,\\\"PageSize\\\":20,\\\"CurrentPage\\\":1,\\\"TotalPages\\\":2,\\\"HasNext\\\":true}"));
            // The space in the filter value is encoded as + in the query. The two Sort calls are
            // joined in the order given, with - for Descending and + for Ascending.
            var options = new RequestOptions().FilterEqual("StoreId", "a b").PageNumber(1).PageSize(20)
                .Sort("ContentDate", RequestOptions.SortEnum.Descending).Sort("Title", RequestOptions.SortEnum.Ascending);

            var response = await new ContentService().GetAll(options);

            var request = _handler.Requests.Single();
            Assert.Equal("/core/api/v1/content", request.RequestUri.AbsolutePath);
            // The query order traced: filters first, then paging, then brandId taken from Options,
            // then the sort list.
            Assert.Equal($"?StoreId=a+b&pageNumber=1&pageSize=20&brandId={_options.BrandId}&sort=-ContentDate,+Title", request.RequestUri.Query);
            // With these options, GetAll still sends the OTApi-IncludeChild header, set to False.
            Assert.Equal("False", request.Headers.GetValues("OTApi-IncludeChild").Single());
            Assert.Equal("a", response.Data.Single().Title);
            Assert.True(response.Pagination.HasNext);
            Assert.Equal(2, response.Pagination.TotalPages);
        }

        [Fact]
        public async Task A_post_model_goes_in_the_body_and_the_url_keeps_its_query()
        {
            _handler.Respond(HttpStatusCode.OK, "");
            var item = new TakeAwayItem { ItemId = "A1", TransactionId = Guid.NewGuid(), Description = "Pizza" };

            // The quantity 3 travels as a query parameter, while the item is serialized as JSON
            // into the POST body.
            await new TakeAwayService().AddItem(item, 3);

            var request = _handler.Requests.Single();
            Assert.Equal(HttpMethod.Post, request.Method);
            Assert.Equal("http://127.0.0.1:9/payment/api/v1/transaction/takeAway/addItem?quantity=3", request.RequestUri.ToString());
            // The unset ItemDetails is written as null rather than left out of the JSON.
            Assert.Equal($"{{\"ItemId\":\"A1\",\"TransactionId\":\"{item.TransactionId}\",\"ItemDetails\":null,\"Description\":\"Pizza\"}}", _handler.Bodies.Single());
        }

        [Fact]
        public async Task Dates_go_out_as_the_wall_clock_they_hold_on_a_phone_outside_utc()
        {
            // TZ is saved here and put back in finally. ClearCachedData makes TimeZoneInfo.Local
            // pick up the changed zone.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Europe/Rome");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // a booking made on the phone, as the confirmation page makes it
                _handler.Respond(HttpStatusCode.OK, "{}");
                // DateTime.Today plus 20:30 has Local kind, yet the body must show 20:30 with a Z
                // suffix. A conversion to UTC at an offset of +1 would have sent 19:30Z instead.
                await new ReservationService().CreateForCustomer(new Reservation { ReservationDate = DateTime.Today + new TimeSpan(20, 30, 0) });
                Assert.Contains($"\"ReservationDate\":\"{DateTime.Today:yyyy-MM-dd}T20:30:00Z\"", _handler.Bodies[0]);

                // a booking read from the servers and put back
                _handler.Respond(HttpStatusCode.OK, "{\"ReservationDate\":\"2026-12-14T20:30:00Z\"}");
                // A date read with a Z suffix must go back out as exactly the same text, so a read
                // followed by an update does not shift it by the phone's offset.
                var read = await new ReservationService().GetById(Guid.Empty);
                await new ReservationService().Update(Guid.Empty, read);
                // Bodies gets an entry only for requests that carry content, so index 1 is
                // expected to be the Update body.
                Assert.Contains("\"ReservationDate\":\"2026-12-14T20:30:00Z\"", _handler.Bodies[1]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public async Task An_error_body_becomes_the_ServiceException_code_and_message()
        {
            // For a 409 with a JSON error body, Code becomes ServiceException.Code and Message
            // becomes its Message. Description is left out of the message here.
            _handler.Respond(HttpStatusCode.Conflict, "{\"Code\":12012,\"Message\":\"Already joined\",\"Description\":\"Join with force\"}");

            var e = await Assert.ThrowsAsync<ServiceException>(() => new ContentService().GetById(Guid.Empty));

            Assert.Equal(12012, e.Code);
            Assert.Equal("Already joined", e.Message);
            // The response itself stays on the exception, so callers can still check its status.
            Assert.Equal(HttpStatusCode.Conflict, e.HttpResponseMessage.StatusCode);
        }

        [Fact]
        public async Task A_verbose_error_shows_message_code_and_description()
        {
            // _options is the same instance the resolver hands out, so this setting changes what
            // BaseService reads.
            _options.VerboseServerResponse = true;
            _handler.Respond(HttpStatusCode.BadRequest, "{\"Code\":12105,\"Message\":\"Bill closed\",\"Description\":\"No longer valid\"}");

            var e = await Assert.ThrowsAsync<ServiceException>(() => new ContentService().Delete(Guid.Empty));

            Assert.Equal(12105, e.Code);
            // In verbose mode the message joins Message, the code in parentheses and, after a
            // blank line, Description.
            Assert.Equal("Bill closed (12105)\n\nNo longer valid", e.Message);
        }

        [Fact]
        public async Task An_error_without_a_json_body_keeps_the_reason_phrase_and_code_zero()
        {
            // For a body that is not JSON there is no code to read. Code stays 0, the message
            // falls back to the 401 reason phrase, and the raw text is kept in HttpContent.
            _handler.Respond(HttpStatusCode.Unauthorized, "<html>denied</html>");

            var e = await Assert.ThrowsAsync<ServiceException>(() => new ContentService().Count());

            Assert.Equal(0, e.Code);
            Assert.Equal("Unauthorized", e.Message);
            Assert.Equal("<html>denied</html>", e.HttpContent);
        }

        class HttpClientService : IHttpClientService
        {
            readonly HttpMessageHandler _handler;

            public HttpClientService(HttpMessageHandler handler) => _handler = handler;

            /// <summary>
            /// ignoreSslValidation is not used. disposeHandler false keeps the shared handler
            /// usable after a service disposes its HttpClient, so later requests in the same test
            /// still reach it.
            /// </summary>
            public HttpClient GetHttpClient(bool ignoreSslValidation, TimeSpan timeout) =>
                new HttpClient(_handler, false) { Timeout = timeout };
        }

        class RecordingHandler : HttpMessageHandler
        {
            /// <summary>
            /// The last Respond call sets the answer for every later request until Respond is
            /// called again.
            /// </summary>
            HttpStatusCode _status;
            string _body;
            (string Name, string Value)[] _headers;

            public List<HttpRequestMessage> Requests { get; } = new List<HttpRequestMessage>();

            public List<string> Bodies { get; } = new List<string>();

            public void Respond(HttpStatusCode status, string body, params (string, string)[] headers)
            {
                _status = status;
                _body = body;
                _headers = headers;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Requests.Add(request);
                // The body is read while the request is still in flight, and only when content
                // exists, so Bodies can have fewer entries than Requests.
                if (request.Content != null)
                    Bodies.Add(await request.Content.ReadAsStringAsync());
                // A new StringContent is created per request, so one canned answer can serve
                // several calls. The content type is always application/json, even for the HTML
                // body.
                var response = new HttpResponseMessage(_status) { Content = new StringContent(_body, Encoding.UTF8, "application/json"), RequestMessage = request };
                foreach (var (name, value) in _headers)
                    response.Headers.TryAddWithoutValidation(name, value);
                return response;
            }
        }
    }
}
