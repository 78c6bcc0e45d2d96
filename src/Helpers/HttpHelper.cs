/*
 * Sends one JSON HTTP request through a new HttpClient per call and returns the status code and
 * body text, leaving success checks to the caller. CallService blocks on each task's Result, while
 * CallServiceAsync awaits and allows very large, slow responses. Both add an Accept header for
 * JSON and, when given, a bearer-style Authorization header. GetStreamBytes copies a stream into a
 * byte array.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace MistaksInHaramin.Helpers
{
    public class HttpHelper
    {
        public static HttpResponseResult CallService(string uriString,HttpMethod httpMethod,
           object param=null, string userId = null, string accessToken=null)
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            // Only added when both parts are present; userId "7" and token "abc" give "Bearer
            // 7|abc".
            if(userId != null && accessToken!=null)
                httpClient.DefaultRequestHeaders.Add("Authorization",String.Format("Bearer {0}|{1}", userId, accessToken));


            var uri = new Uri(uriString);
            // A null param sends an empty body. The content is built for every method but sent
            // only with POST and PUT.
            var jsonString = param != null ? JsonConvert.SerializeObject(param) : "";
            var content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            HttpResponseMessage result =null;

            if (httpMethod == HttpMethod.Post)             
                result = httpClient.PostAsync(uri, content).Result;

            else if (httpMethod == HttpMethod.Get)
                result = httpClient.GetAsync(uri).Result;

            else if (httpMethod == HttpMethod.Put)               
                result = httpClient.PutAsync(uri, content).Result;

            else if (httpMethod == HttpMethod.Delete)
                result = httpClient.DeleteAsync(uri).Result;

            // Non-success statuses do not throw; the body is returned as text whatever the status.
            return new HttpResponseResult
            {
                ResponseAsString = result.Content.ReadAsStringAsync().Result,
                StatusCode = result.StatusCode
            };
        }

        public static async Task<HttpResponseResult> CallServiceAsync(string uriString, HttpMethod httpMethod,
          object param = null, string userId = null, string accessToken = null)
        {
            var httpClient = new HttpClient();
            // Raising the buffer limit to Int32.MaxValue and the timeout to one hour lets large
            // downloads, such as the base64 attachment list, complete. A request that runs past
            // the timeout throws TaskCanceledException.
            httpClient.MaxResponseContentBufferSize = Int32.MaxValue;
            httpClient.Timeout = TimeSpan.FromHours(1);
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            if (userId != null && accessToken != null)
                httpClient.DefaultRequestHeaders.Add("Authorization", String.Format("Bearer {0}|{1}", userId, accessToken));


            var uri = new Uri(uriString);
            var jsonString = param != null ? JsonConvert.SerializeObject(param) : "";
            var content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            HttpResponseMessage result = null;

            if (httpMethod == HttpMethod.Post)
                result = await httpClient.PostAsync(uri, content);

            else if (httpMethod == HttpMethod.Get)
                result = await httpClient.GetAsync(uri);

            else if (httpMethod == HttpMethod.Put)
                result = await httpClient.PutAsync(uri, content);

            else if (httpMethod == HttpMethod.Delete)
                result = await httpClient.DeleteAsync(uri);

            return new HttpResponseResult
            {
                ResponseAsString = result.Content.ReadAsStringAsync().Result,
                StatusCode = result.StatusCode
            };
        }

        /// <summary>
        /// Copies from the stream's current position to its end; the source stream is left open for
        /// the caller to dispose.
        /// </summary>
        public static byte[] GetStreamBytes(Stream sourceStream)
        {
            using (var memoryStream = new MemoryStream())
            {
                sourceStream.CopyTo(memoryStream);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// StatusCode is what callers test before they parse ResponseAsString.
    /// </summary>
    public class HttpResponseResult
    {
        public HttpStatusCode StatusCode { get; set; }

        public string ResponseAsString { get; set; }
    }

    public class HttpErrorResult
    {
        public string PropName { get; set; }
        public List<string> Messages { get; set; }
    }
}
