/*
 * Shared HTTP plumbing for the REST service classes: one lazily built HttpClient per instance,
 * wrapping a CustomHttpClientHandler that is given an IdentityServerLoginManager set up from
 * ServiceConfiguration. Each helper except GetDictionaryAsync sends its request through
 * INetworkService.Retry with an attempt count of 3 and a callback that drops the client. It
 * repeats that whole call up to three times while the status is 401. Non-success statuses become
 * default values, false or empty collections instead of exceptions. A HostNotFound socket failure
 * also disposes the client and returns the same fallback, and other HttpRequestExceptions are
 * rethrown. All helpers share the single _client field, which these failure paths null out so the
 * next access rebuilds it.
 */
using IdentityModel.Client;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public abstract class ServiceBase
    {
        /// <summary>
        /// Cached client; null means the next read of client builds a fresh one, which
        /// DisposeClient and the HostNotFound handlers rely on.
        /// </summary>
        private HttpClient _client;

        /// <summary>
        /// Every read goes through GetClient, so a retry lambda that reads client picks up a
        /// rebuilt client after the failure callback has nulled the field.
        /// </summary>
        private HttpClient client
        {
            get
            {
                return GetClient();
            }
        }

        /// <summary>
        /// Protected so derived services can build their request URIs from the templates it
        /// exposes.
        /// </summary>
        protected readonly ServiceConfiguration _serviceConfig;
        private readonly INetworkService _networkService;

        /// <summary>
        /// Builds the client on first use from the authentication settings in _serviceConfig, so
        /// _serviceConfig must be set before the first access; later calls return the cached
        /// instance until the field is nulled.
        /// </summary>
        private HttpClient GetClient()
        {
            if (_client == null)
            {
                var loginManager = new IdentityServerLoginManager(new IdentityServerSettings()
                {
                    AuthenticationEndpoint = _serviceConfig.AuthenticationEndpoint,
                    ClientId = _serviceConfig.ClientId,
                    ClientSecret = _serviceConfig.ClientSecret,
                    Scope = _serviceConfig.Scpoe,
                    
                });
                _client = new HttpClient(new CustomHttpClientHandler(loginManager));
                // A client rebuilt after DisposeClient gets only this Accept value; the extra one
                // the constructor adds reaches only the first client.
                _client.DefaultRequestHeaders.Add("Accept", "application/json");
                return _client;
            }

            return _client;
        }
        /// <summary>
        /// In statefull services, connection are maintained as long as possible, to reduce the overhead of making a new
        /// connection for every soccess. In that case,reset connections on exception to get them back when available
        /// </summary>
        private void DisposeClient()
        {
            _client.Dispose();
            _client = null;
        }

        private  Dictionary<string, int> _retries = new Dictionary<string, int>();

        public ServiceBase(ServiceConfiguration serviceConfig, INetworkService networkService)
        {
            _serviceConfig = serviceConfig;
            _networkService = networkService;
            // Reading client here builds the first client eagerly, which is why _serviceConfig is
            // assigned above; with those lines swapped, GetClient would throw while reading
            // _serviceConfig.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Returns the body deserialized as T only for 200; any other final status, including a 401
        /// that lasts through three passes, yields default(T), which is null for reference types.
        /// </summary>
        protected async Task<T> GetAsync<T>(Uri url)
        {
            try
            {
                int retry = 0;
                HttpResponseMessage response = null;
                do
                {
                    // The inner call gets an attempt count of 3 and a callback that disposes the
                    // client, so the next attempt reads client again and builds a new one.
                    response = await _networkService.Retry<HttpResponseMessage, HttpRequestException>(async () =>
                    {
                        var response = await (client.GetAsync(url));
                        return response;
                    }, 3, (e, i) =>
                    {
                        DisposeClient();
                    });
                    // Counts outer passes. With 401, 401, 200 the loop runs three times and the
                    // 200 is used. With three 401s the loop stops, and the 401 falls through to
                    // default(T).
                    retry++;
                }
                while (retry < 3 && response.StatusCode == HttpStatusCode.Unauthorized);
                



                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                }

                return default(T);
            }
            catch (HttpRequestException hre)
            {
                // Only an unresolvable host is swallowed: the client is dropped so the next call
                // rebuilds it, and the caller gets the same fallback as for a non-OK status; any
                // other HttpRequestException propagates.
                if (hre.InnerException is SocketException && (hre.InnerException as SocketException).SocketErrorCode ==
                    SocketError.HostNotFound)
                {
                    _client.Dispose();
                    _client = null;
                    return default(T);
                }
                throw hre;
            }
            
        }

        /// <summary>
        /// Counts both 200 and 204 as success; every other final status and a HostNotFound failure
        /// return false.
        /// </summary>
        protected async Task<bool> DeleteAsync(Uri url)
        {
            try
            {
                int retry = 0;
                HttpResponseMessage response = null;
                do
                {
                    response = await _networkService.Retry<HttpResponseMessage, HttpRequestException>(async () =>
                    {
                        var response = await (client.DeleteAsync(url));
                        return response;
                    }, 3, (e, i) =>
                    {
                        DisposeClient();
                    });
                    retry++;
                }
                while (retry < 3 && response.StatusCode == HttpStatusCode.Unauthorized);




                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent)
                {
                    return true;
                }

                return false;
            }
            catch (HttpRequestException hre)
            {
                if (hre.InnerException is SocketException && (hre.InnerException as SocketException).SocketErrorCode ==
                    SocketError.HostNotFound)
                {
                    _client.Dispose();
                    _client = null;
                    return false;
                }
                throw hre;
            }
        }

        /// <summary>
        /// Same flow as GetAsync but expects a JSON array; failures give an empty array rather than
        /// null, so callers can enumerate the result without a null check.
        /// </summary>
        protected async Task<IEnumerable<T>> GetListAsync<T>(Uri url)
        {
            try
            {
                int retry = 0;
                HttpResponseMessage response = null;
                do
                {
                    response = await _networkService.Retry<HttpResponseMessage, HttpRequestException>(async () =>
                    {
                        var response = await (client.GetAsync(url));
                        return response;
                    }, 3, (e, i) =>
                    {
                        DisposeClient();
                    });
                    retry++;
                }
                while (retry < 3 && response.StatusCode == HttpStatusCode.Unauthorized);




                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<List<T>>(await response.Content.ReadAsStringAsync());
                }

                return Array.Empty<T>();
            }
            catch (HttpRequestException hre)
            {
                if (hre.InnerException is SocketException && (hre.InnerException as SocketException).SocketErrorCode ==
                    SocketError.HostNotFound)
                {
                    _client.Dispose();
                    _client = null;
                    return Array.Empty<T>();
                }
                throw hre;
            }


        }

        /// <summary>
        /// Returns true for 200 or 204, and false for any other final status or an unresolvable
        /// host.
        /// </summary>
        protected async Task<bool> PutAsync(Uri url, object content = null)
        {
            try
            {
                // A null content sends the PUT with no body; otherwise the object is serialized to
                // UTF-8 JSON once, and that same content instance is passed to every attempt.
                StringContent stringContent = null;
                if (content != null)
                {
                    stringContent = new StringContent(JsonConvert.SerializeObject(content),
                        Encoding.UTF8, "application/json");
                }
                int retry = 0;
                HttpResponseMessage response = null;
                do
                {
                    response = await _networkService.Retry<HttpResponseMessage, HttpRequestException>(async () =>
                    {
                        var response = await (client.PutAsync(url, stringContent));
                        return response;
                    }, 3, (e, i) =>
                    {
                        DisposeClient();
                    });
                    retry++;
                }
                while (retry < 3 && response.StatusCode == HttpStatusCode.Unauthorized);
                



                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent)
                {
                    return true;
                }

                return false;
            }
            catch (HttpRequestException hre)
            {
                if (hre.InnerException is SocketException && (hre.InnerException as SocketException).SocketErrorCode ==
                    SocketError.HostNotFound)
                {
                    _client.Dispose();
                    _client = null;
                    return false;
                }
                throw hre;
            }
        }

        /// <summary>
        /// Generic POST that deserializes only a 200 body into T; any other final status, 201 and
        /// 204 included, returns default(T).
        /// </summary>
        protected async Task<T> PostAsync<T>(Uri url, object content = null)
        {
            try
            {

                StringContent stringContent = null;
                if (content != null)
                {
                    stringContent = new StringContent(JsonConvert.SerializeObject(content),
                        Encoding.UTF8, "application/json");
                }

                var serialzied = JsonConvert.SerializeObject(content);
                int retry = 0;
                HttpResponseMessage response = null;
                do
                {
                    response = await _networkService.Retry<HttpResponseMessage, HttpRequestException>(async () =>
                    {
                        var response = await (client.PostAsync(url, stringContent));
                        return response;
                    }, 3, (e, i) =>
                    {
                        DisposeClient();
                    });
                    retry++;
                }
                while (retry < 3 && response.StatusCode == HttpStatusCode.Unauthorized);




                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                }

                return default(T);
            }
            catch (HttpRequestException hre)
            {
                if (hre.InnerException is SocketException && (hre.InnerException as SocketException).SocketErrorCode ==
                    SocketError.HostNotFound)
                {
                    _client.Dispose();
                    _client = null;
                    return default(T);
                }
                throw hre;
            }
        }

        /// <summary>
        /// Status-only overload: unlike PostAsync&lt;T&gt;, it also counts 204 as success, and it
        /// is the one chosen when no type argument is given.
        /// </summary>
        protected async Task<bool> PostAsync(Uri url, object content = null)
        {
            try
            {
                StringContent stringContent = null;
                if (content != null)
                {
                    stringContent = new StringContent(JsonConvert.SerializeObject(content),
                        Encoding.UTF8, "application/json");
                }

                int retry = 0;
                HttpResponseMessage response = null;
                do
                {
                    response = await _networkService.Retry<HttpResponseMessage, HttpRequestException>(async () =>
                    {
                        var response = await (client.PostAsync(url, stringContent));
                        return response;
                    }, 3, (e, i) =>
                    {
                        DisposeClient();
                    });
                    retry++;
                }
                while (retry < 3 && response.StatusCode == HttpStatusCode.Unauthorized);

                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent)
                {
                    return true;
                }

                return false;
            }
            catch (HttpRequestException hre)
            {
                if (hre.InnerException is SocketException && (hre.InnerException as SocketException).SocketErrorCode ==
                    SocketError.HostNotFound)
                {
                    _client.Dispose();
                    _client = null;
                    return false;
                }
                throw hre;
            }
        }

        /// <summary>
        /// Sends a single request without the Retry wrapper, the 401 loop or the HostNotFound
        /// handler, so any HttpRequestException reaches the caller; a non-OK status gives an empty
        /// dictionary.
        /// </summary>
        protected async Task<IDictionary<TKey, TValue>> GetDictionaryAsync<TKey, TValue>(Uri url)
        {
            var response = await client.GetAsync(url);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<Dictionary<TKey, TValue>>(await response.Content.ReadAsStringAsync());
            }

            return new Dictionary<TKey, TValue>();
        }
    }
}
