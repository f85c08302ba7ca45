/*
 * Lets the user search for a place by name and pick one, sending its coordinates back before the
 * modal page closes. Each text change of three or more characters calls GetPlaces, which sends a
 * GET to the search address format in Variables and parses the JSON array into LocationIQ items.
 * The list, or null on any failure, becomes the page's BindingContext. Selecting an item builds a
 * Position from its lat and lon, publishes it under the "lieu" message, then pops the modal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using UXDivers.Grial;
using Plugin.Media;
using Newtonsoft.Json;
using System.Net;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;
using ZXing.QrCode;
using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using AiForms.Dialogs;
using AiForms.Dialogs.Abstractions;
using Xamanimation;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;


namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : ContentPage
    {
       
        
        public Search()
        {
            InitializeComponent();
            // Puts the cursor in the search field as soon as the page is built, so the user can
            // type at once.
            localite.Focus();
           
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();

        }

        

        /// <summary>
        /// Searches only from three characters up; shorter or cleared text leaves the last results
        /// bound.
        /// </summary>
        private async void localite_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                if (e.NewTextValue.Length >= 3)
                {
                    var data = await GetPlaces(e.NewTextValue);

                    if (data != null)
                    {
                        // The result list becomes the page's binding context, so the XAML bindings
                        // read it directly.
                        BindingContext = data;
                    }
                    
                    else
                    {
                        BindingContext = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null on a non-success status, on the literal body "ERROR" or on any exception,
        /// so callers only see a list or null.
        /// </summary>
        private async Task<List<LocationIQ>> GetPlaces(string txt)
        {
            try
            {
                var httpClient = new HttpClient(new HttpClientHandler
                {
                    AllowAutoRedirect = true,
                    AutomaticDecompression =
                    System.Net.DecompressionMethods.GZip
                    | System.Net.DecompressionMethods.Deflate,
                    MaxAutomaticRedirections = 20
                });
                httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("gzip"));
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                // The search text is URL-escaped before filling the format placeholder, so "Saint
                // Denis" is sent as "Saint%20Denis".
                string url = String.Format(Variables.LOCATIONIQ_SEARCH, Uri.EscapeDataString(txt));
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                var response = await httpClient.SendAsync(request);
                

                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();


                    if (data != "ERROR")
                    {
                        var recherche = JsonConvert.DeserializeObject<List<LocationIQ>>(data);
                        return (recherche);
                    }
                    else
                    {
                        return (null);
                    }
                }
                else
                {
                    return (null);
                }
               
            }
            catch
            {
                return (null);
            }
            
            
        }

        private async void result_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var data = e.SelectedItem as LocationIQ;
            Position position = new Position(data.lat,data.lon);
            // Any subscriber to "lieu" with sender type Search receives these coordinates.
            MessagingCenter.Send<Search, Position>(this, "lieu", position);
            await Navigation.PopModalAsync();
        }
        /// <summary>
        /// Closes the page without publishing a position.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
