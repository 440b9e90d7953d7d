/*
 * Provides the shared HTTP and JSON layer for backend services. `BaseService` gets an
 * authenticated `HttpClient` from `AuthenticationService` and builds URLs of the form
 * `Endpoint/api/v1/entity[/value]`. For GETs it adds filter and sort query strings plus `OTApi-*`
 * headers, sends the request, and turns any non-success status into a `ServiceException`. It then
 * deserializes the JSON body into the requested type. `CrudService<T>` layers list, get, create,
 * update, delete and count calls over these helpers for one entity path. Because the constructor
 * resolves its dependencies through `DependencyService`, services can only be created after the
 * container has been built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using JalsaLio.Common.Entities;
using JalsaLio.Helpers;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Notification;
using JalsaLio.Services.Salesforce;
using IdentityModel.Client;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace JalsaLio.Common
{
    public abstract class BaseService
    {
        private readonly AuthenticationService _authenticationService;
        private readonly Session _session;

        protected Endpoints Endpoints { get; }
        protected Options Options { get; }
        protected abstract string Endpoint { get; }
        public string CustomAccessToken { get; set; }

        /// <summary>
        /// Resolves its collaborators through Xamarin.Forms `DependencyService`, which
        /// `DependencyContainer.Build` routes to Autofac. `Endpoints` and `Options` must be
        /// registered, or these come back null.
        /// </summary>
        internal BaseService()
        {
            _authenticationService = DependencyService.Resolve<AuthenticationService>();
            _session = DependencyService.Resolve<Session>();
            Endpoints = DependencyService.Resolve<Endpoints>();
            Options = DependencyService.Resolve<Options>();
        }

        /// <summary>
        /// Hands a `PaginationResponse` to the private `Get`, which fills in both `Data` and
        /// `Pagination` from the response header.
        /// </summary>
        protected async Task<PaginationResponse<List<T>>> GetList<T>(string entity, RequestOptions requestOptions)
        {
            var paginationResponse = new PaginationResponse<List<T>>();
            await Get(entity, null, requestOptions, paginationResponse);
            return paginationResponse;
        }

        /// <summary>
        /// Single-item GET that always requests child entities. It passes no pagination holder, so
        /// pagination headers are ignored.
        /// </summary>
        protected async Task<T> Get<T>(string entity, object value = null)
        {
            return await Get<T>(entity, value, new RequestOptions().IncludeChild(true), null);
        }

        /// <summary>
        /// Shared GET path for `GetList` and the public `Get`. It builds the URL and query, adds
        /// headers, validates the status, then deserializes the body into `T`.
        /// </summary>
        private async Task<T> Get<T>(string entity, object value, RequestOptions requestOptions, PaginationResponse<T> paginationResponse)
        {
            var httpClient = await GetHttpClient();


            // Example: filters `{brandId: b, name: "a b"}` and sort `{name: Ascending}` produce
            // the query `brandId=b&name=a+b` merged with `sort=+name`.
            var uriBuilder = new UriBuilder(BuildUrl(entity, value));
            var filterQuery = BuildQuery(requestOptions.FilterItems);
            var sortQuery = BuildQuery(requestOptions.SortItems);
            uriBuilder.Query = MergeQuery(uriBuilder.Query, filterQuery);
            uriBuilder.Query = MergeQuery(uriBuilder.Query, sortQuery);

            if (requestOptions != null)
            {
                // The include-child and reload flags travel as headers rather than query
                // parameters, rendered through `ToString` of their values.
                httpClient.DefaultRequestHeaders.Add("OTApi-IncludeChild", requestOptions.IncludeChildValue.ToString());
                httpClient.DefaultRequestHeaders.Add("OTApi-ReloadEntity", requestOptions.ReloadEntityValue.ToString());
            }
            // Every GET carries the session's current language, so the server can return localized
            // content.
            httpClient.DefaultRequestHeaders.Add("OTApi-Language", _session.GetCurrentLanguage());

            var response = await httpClient.GetAsync(uriBuilder.Uri);
            var content = await response.Content.ReadAsStringAsync();
            // Runs before deserialization, so an error body is never parsed as `T`; a failure
            // surfaces as `ServiceException` instead.
            CheckResponseStatus(response, content, uriBuilder.Uri);

            var result = default(T);
            // Parses on a thread-pool thread, keeping large JSON payloads off the caller's
            // context.
            await Task.Run(() =>
            {
                result = JsonConvert.DeserializeObject<T>(content);
            });

            if (paginationResponse != null)
            {
                paginationResponse.Data = result;
                // The page metadata is JSON inside the `OTApi-Pagination` header. Only its first
                // value is used, and `Regex.Unescape` removes escape sequences before parsing.
                if (response.Headers.Contains("OTApi-Pagination"))
                {
                    var pagination = response.Headers.GetValues("OTApi-Pagination").FirstOrDefault();
                    if (pagination != null)
                    {
                        paginationResponse.Pagination = JsonConvert.DeserializeObject<Pagination>(System.Text.RegularExpressions.Regex.Unescape(pagination));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the raw body stream without buffering it to a string. Error checking gets null
        /// content, so only the HTTP reason phrase can appear in the exception.
        /// </summary>
        protected async Task<System.IO.Stream> GetStream(string entity, object value, System.Threading.CancellationToken cancellationToken = default)
        {
            var httpClient = await GetHttpClient();

            var uriBuilder = new UriBuilder(BuildUrl(entity, value));
            httpClient.DefaultRequestHeaders.Add("OTApi-Language", _session.GetCurrentLanguage());
            var response = await httpClient.GetAsync(uriBuilder.Uri, cancellationToken);

            CheckResponseStatus(response, null, uriBuilder.Uri);
            return await response.Content.ReadAsStreamAsync();
        }

        /// <summary>
        /// POSTs `model` as JSON and deserializes the reply into `T`. A null model is serialized as
        /// the JSON literal `null`.
        /// </summary>
        protected async Task<T> Post<T>(string entity, object value = null, object model = null)
        {
            var httpClient = await GetHttpClient();

            var uri = BuildUrl(entity, value);

            var response = await httpClient.PostAsync(uri, GetContent(model));
            var content = await response.Content.ReadAsStringAsync();
            CheckResponseStatus(response, content, uri);

            var result = default(T);
            await Task.Run(() =>
            {
                result = JsonConvert.DeserializeObject<T>(content);
            });

            return result;
        }

        /// <summary>
        /// Same as the generic `Post`, but the reply body is only read for error reporting.
        /// </summary>
        protected async Task Post(string entity, object value = null, object model = null)
        {
            var httpClient = await GetHttpClient();

            var uri = BuildUrl(entity, value);

            var response = await httpClient.PostAsync(uri, GetContent(model));
            var content = await response.Content.ReadAsStringAsync();
            CheckResponseStatus(response, content, uri);
        }

        /// <summary>
        /// PUTs `data` as JSON to `entity/value` and returns the deserialized reply.
        /// </summary>
        protected async Task<T> Put<T>(string entity, object value, object data)
        {
            var httpClient = await GetHttpClient();

            var uri = BuildUrl(entity, value);

            var response = await httpClient.PutAsync(uri, GetContent(data));
            var content = await response.Content.ReadAsStringAsync();
            CheckResponseStatus(response, content, uri);

            var result = default(T);
            await Task.Run(() =>
            {
                result = JsonConvert.DeserializeObject<T>(content);
            });

            return result;
        }

        protected async Task Put(string entity, object value = null, object data = null)
        {
            var httpClient = await GetHttpClient();

            var uri = BuildUrl(entity, value);

            var response = await httpClient.PutAsync(uri, GetContent(data));
            var content = await response.Content.ReadAsStringAsync();
            CheckResponseStatus(response, content, uri);
        }

        /// <summary>
        /// Deletes `entity/value`. The body is read only so that `CheckResponseStatus` can report a
        /// server error message.
        /// </summary>
        protected async Task Delete(string entity, object value)
        {
            var httpClient = await GetHttpClient();

            var uri = BuildUrl(entity, value);

            var response = await httpClient.DeleteAsync(uri);
            var content = await response.Content.ReadAsStringAsync();
            CheckResponseStatus(response, content, uri);
        }

        private void CheckResponseStatus(HttpResponseMessage response, string content, Uri uri)
        {
            CheckResponseStatus(response, content, uri.ToString());
        }

        /// <summary>
        /// On success it does nothing. Otherwise it always throws, with a message taken from the
        /// server's JSON error object when one can be parsed.
        /// </summary>
        private void CheckResponseStatus(HttpResponseMessage response, string content, string uri)
        {
            if (!response.IsSuccessStatusCode)
            {
                var reasonPhrase = response.ReasonPhrase;

                // Stays 0 when the body is not a recognized error object. For example, null
                // content from `GetStream` makes deserialization throw, which is swallowed below.
                int code = 0;
                try
                {
                    var errorReponse = JsonConvert.DeserializeObject<ErrorReponse>(content);
                    code = errorReponse?.Code ?? 0;

                    // Verbose form example: Message "Not found", Code 404, Description "x" becomes
                    // "Not found (404)" followed by a blank line and "x".
                    if (Options.VerboseServerResponse && errorReponse?.Message != null)
                    {
                        reasonPhrase = $"{errorReponse.Message} ({errorReponse.Code})\n\n{errorReponse.Description}";
                    }
                    else if (errorReponse?.Message != null)
                    {
                        reasonPhrase = errorReponse.Message;
                    }
                }
                catch   // In case server didn't reply with expected json error object
                {
                }
                throw new ServiceException(reasonPhrase, content, code, response);
            }
        }

        /// <summary>
        /// Serializes any model to UTF-8 JSON with an `application/json` content type for POST and
        /// PUT.
        /// </summary>
        private ByteArrayContent GetContent(object value)
        {
            // Dates are written to whole seconds with a literal `Z` appended by the format string.
            // `RoundtripKind` keeps each value's `DateTimeKind` while converting.
            var serializeObject = JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
                DateFormatString = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'",
            });

            var buffer = Encoding.UTF8.GetBytes(serializeObject);
            return new ByteArrayContent(buffer) { Headers = { ContentType = new MediaTypeHeaderValue("application/json") } };
        }

        /// <summary>
        /// Uses the authentication service's client. When `CustomAccessToken` is set, its bearer
        /// token replaces the one the client carries, for every request this service instance
        /// makes.
        /// </summary>
        protected async Task<HttpClient> GetHttpClient()
        {
            var httpClient = await _authenticationService.GetHttpClient();
            if (CustomAccessToken != null)
            {
                httpClient.SetBearerToken(CustomAccessToken);
            }
            return httpClient;
        }

        /// <summary>
        /// Example: `Endpoint` "E", entity "stores" and a Guid value give "E/api/v1/stores/{guid}".
        /// A null value leaves off the last segment.
        /// </summary>
        private string BuildUrl(string entity, object value = null)
        {
            var url = Endpoint + "/api/" + Options.ApiVersion + "/" + entity;
            if (value != null)
            {
                url += $"/{value}";
            }

            return url;
        }

        /// <summary>
        /// Joins two query strings with `&amp;` only when both are non-empty. For example, "a=1"
        /// and "sort=+x" give "a=1&amp;sort=+x", and an empty first part yields the second
        /// unchanged.
        /// </summary>
        private string MergeQuery(string partA, string partB)
        {
            var query = partA;

            if (!string.IsNullOrEmpty(query) && !string.IsNullOrEmpty(partB))
            {
                query += "&";
            }
            query += partB;
            return query;
        }

        /// <summary>
        /// URL-encodes each key and value and joins the pairs with `&amp;`. An empty dictionary
        /// gives an empty string.
        /// </summary>
        private string BuildQuery(Dictionary<string, string> queryItems)
        {
            var query = string.Empty;
            foreach (var queryItem in queryItems)
            {
                if (query.Length > 0)
                {
                    query += "&";
                }

                var key = System.Web.HttpUtility.UrlEncode(queryItem.Key);
                var value = System.Web.HttpUtility.UrlEncode(queryItem.Value);

                query += key + "=" + value;
            }
            return query;
        }

        /// <summary>
        /// Folds all sort fields into a single `sort` parameter, with a `+` prefix for ascending
        /// and `-` for descending. For example, `{name: Asc, date: Desc}` becomes
        /// `sort=+name,-date`.
        /// </summary>
        private string BuildQuery(Dictionary<string, RequestOptions.SortEnum> sortItems)
        {
            var query = string.Empty;

            if (sortItems.Count == 0)
            {
                return query;
            }

            // First entry don't have a token
            query = "sort=";

            foreach (var queryItem in sortItems)
            {
                query += (queryItem.Value == RequestOptions.SortEnum.Ascending) ? "+" : "-";
                     
                var key = System.Web.HttpUtility.UrlEncode(queryItem.Key);

                query += key + ",";
            }

            // Drops the comma left after the final field by the loop.
            if (query.EndsWith(","))
            {
                query = query.Substring(0, query.Length - 1);
            }

            return query;
        }
    }

    /// <summary>
    /// Generic REST client for one entity path named by `Entity`. Ids are Guids appended as the
    /// last URL segment.
    /// </summary>
    public abstract class CrudService<T> : BaseService
    {
        protected abstract bool FilterBrand { get; }
        protected abstract string Entity { get; }

        /// <summary>
        /// A null `options` is replaced with defaults. When `FilterBrand` is true, a `brandId`
        /// equality filter with `Options.BrandId` is added to the options object passed in.
        /// </summary>
        public virtual async Task<PaginationResponse<List<T>>> GetAll(RequestOptions options)
        {
            if (options == null)
            {
                options = new RequestOptions();
            }

            if (FilterBrand)
            {
                options.FilterEqual("brandId", Options.BrandId.ToString());
            }

            return await GetList<T>(Entity, options);
        }

        public virtual async Task<T> GetById(Guid guid)
        {
            return await Get<T>(Entity, guid);
        }

        public virtual async Task<T> Create(T data)
        {
            return await Post<T>(Entity, null, data);
        }

        public virtual async Task<T> Update(Guid guid, T data)
        {
            return await Put<T>(Entity, guid, data);
        }

        public virtual async Task Delete(Guid guid)
        {
            await Delete(Entity, guid);

        }

        /// <summary>
        /// Issues a GET to `Entity/count` and returns the `Value` field of the `CountEntity` reply.
        /// </summary>
        public virtual async Task<int> Count()
        {
            var result = await Get<CountEntity>(Entity + "/count", null);
            return result.Value;

        }
    }
}
