/*
 * Sends a GET request through one shared HttpClient, with a bearer token when one is given, and
 * turns the result into an ApiResponse. Success and text come from the HTTP status and body, or
 * from the message of an exception thrown while sending or reading.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace FenbeLix
{
    /// <summary>
    /// Réponse d'un appel d'API
    /// </summary>
    public class ApiResponse
    {
        public bool Successful { get; set; }
        public string Response { get; set; }
    }

    /// <summary>
    /// Appel GET d'une API REST (jeton d'autorisation facultatif)
    /// </summary>
    public static class ApiCaller
    {
        /// <summary>
        /// A single client serves every call, so this timeout from Variables.TIMEOUT_SECONDES
        /// applies to each request.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(Variables.TIMEOUT_SECONDES) };

        public static async Task<ApiResponse> Get(string url, string authToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (authToken != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
            }
            try
            {
                using (var response = await client.SendAsync(request))
                {
                    return new ApiResponse { Successful = response.IsSuccessStatusCode, Response = await response.Content.ReadAsStringAsync() };
                }
            }
            catch (Exception e)
            {
                // Here Response holds an error message, not a body, so callers must check
                // Successful before parsing it; a non-success status still keeps the server's
                // body.
                return new ApiResponse { Successful = false, Response = e.Message };
            }
        }
    }
}
