/*
 * Wraps one shared HttpClient for GET of text or bytes and form POST of text, each shown behind an
 * AiForms loading dialog. Every public method first checks Connectivity, then sets the dialog's
 * default message, then runs Init and the request inside Loading.Instance.StartAsync, filling one
 * HTTP_RESPONSE captured by the lambda. result becomes true only after a 2xx status and a
 * completed body read. When there is no internet or a caught failure occurs, result stays false
 * and message explains why.
 */
namespace FenbeLix
{
    using AiForms.Dialogs;
    using AiForms.Dialogs.Abstractions;
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    /// <summary>
    /// Classe d'appel de Http
    /// </summary>
    public class HttpUtils
    {

        /// <summary>
        /// Client pour appel REST
        /// Les appels sont couverts par une roue progression
        /// </summary>
        static HttpClient client;

        /// <summary>
        /// Initialisation client HTTP
        /// </summary>
        public static void Init()
        {
            // The client is built on the first request and reused by every later call, so its
            // handler settings and timeout stay fixed from then on.
            if (client == null)
            {
                client = new HttpClient(new HttpClientHandler()
                {
                    AllowAutoRedirect = true,
                    AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip,
                    MaxAutomaticRedirections = 20
                });

                // Asks for gzip; the handler set above decompresses gzip and deflate bodies before
                // they are read, so callers get plain content.
                client.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
                // A timeout surfaces as TaskCanceledException, which the catch blocks below
                // report as an error like a failed request.
                client.Timeout = TimeSpan.FromSeconds(Variables.TIMEOUT_SECONDES);
            }
        }

        public static async Task<HTTP_RESPONSE> LoadString(string url, string msg = "Chargement en cours...")
        {
            var access = Connectivity.NetworkAccess;
            // Starts with result false and null message and buffer; each exit path fills only the
            // fields it needs.
            var response = new HTTP_RESPONSE();

            // Any state other than full Internet access, including constrained or local-only
            // access, returns at once without showing the dialog or calling Init.
            if (access != NetworkAccess.Internet)
            {
                response.message = "Vous n'avez pas accès à l'internet";
                return response;
            }

            // The loading configuration is global, so the dialog shows the message of whichever
            // call set it last.
            Configurations.LoadingConfig.DefaultMessage = msg;

            // Awaiting StartAsync keeps the method from returning until the lambda has filled
            // response.
            await Loading.Instance.StartAsync(async progress =>
            {
                Init();
                try
                {
                    var httpResponse = await client.GetAsync(url);
                    // A non-2xx status throws HttpRequestException here and ends in the catch
                    // below with result still false.
                    httpResponse.EnsureSuccessStatusCode();
                    response.message = await httpResponse.Content.ReadAsStringAsync();
                    response.result = true;
                }
                catch (Exception exp) when (exp is HttpRequestException || exp is TaskCanceledException)
                {
                    response.message = "Une erreur est intervenue : " + exp.Message;
                }
            });

            return response;
        }

        public static async Task<HTTP_RESPONSE> LoadFile(string url, string msg = "Chargement en cours...")
        {
            var access = Connectivity.NetworkAccess;
            var response = new HTTP_RESPONSE();

            if (access != NetworkAccess.Internet)
            {
                response.message = "Vous n'avez pas accès à l'internet";
                return response;
            }

            Configurations.LoadingConfig.DefaultMessage = msg;

            await Loading.Instance.StartAsync(async progress =>
            {
                Init();
                try
                {
                    var httpResponse = await client.GetAsync(url);
                    httpResponse.EnsureSuccessStatusCode();
                    // On success the body goes to buffer and message stays null.
                    response.buffer = await httpResponse.Content.ReadAsByteArrayAsync();
                    response.result = true;
                }
                catch (Exception exp) when (exp is HttpRequestException || exp is TaskCanceledException)
                {
                    response.message = "Une erreur est intervenue : " + exp.Message;
                }
            });

            return response;
        }

        public static async Task<HTTP_RESPONSE> PostString(string url, String buf)
        {
            var access = Connectivity.NetworkAccess;
            var response = new HTTP_RESPONSE();
        
            if (access != NetworkAccess.Internet)
            {
                response.message = "Vous n'avez pas accès à l'internet";
                return response;
            }

            Configurations.LoadingConfig.DefaultMessage = "Soumission en cours...";

            await Loading.Instance.StartAsync(async progress =>
            {
                Init();
                try
                {
                    // The body is one form field named request holding buf URL-encoded, so "a b&c"
                    // is sent as request=a+b%26c.
                    var content = new StringContent("request=" + WebUtility.UrlEncode(buf), Encoding.UTF8, "application/x-www-form-urlencoded");

                    var httpResponse = await client.PostAsync(url, content);
                    httpResponse.EnsureSuccessStatusCode();
                    response.message = await httpResponse.Content.ReadAsStringAsync();
                    response.result = true;
                }
                catch (Exception exp) when (exp is HttpRequestException || exp is TaskCanceledException)
                {
                    response.message = "Une erreur est intervenue : " + exp.Message;
                }
            });

            return response;
        }
    }
}
