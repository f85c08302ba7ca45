/*
 * Shows a daily weather forecast for one POI. Each time the page appears it first fetches a UV
 * index into the indice_uv field, then fetches the forecast and keeps only the entries timed at
 * noon. Each kept entry becomes a MeteoBinding whose text and colours come from the helper
 * methods, and the resulting collection becomes the page's binding context. GetUV must finish
 * before the forecast loop runs, because the first day reads indice_uv. The poi field must be set
 * through the POI constructor before the page appears.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Meteo2 : ContentPage
    {
        POI poi;
        /// <summary>
        /// Stays 0 if the UV request fails, so the first day then shows 0 with GetColor's default
        /// colour.
        /// </summary>
        double indice_uv;
        /// <summary>
        /// DirectionVent indexes this array with 0 to 7, one entry per 45-degree sector.
        /// </summary>
        string[] pictos = { "\uf05c", "\uf05a", "\uf059", "\uf05d", "\uf060", "\uf05e", "\uf061", "\uf05b" };

        public Meteo2()
        {
            InitializeComponent();
        }

        public Meteo2(POI p):this()
        {            
            poi = p;
            Title = poi.lieu;
        }

        protected override async void OnAppearing()
        {
            await GetUV();
            await GetForecast();
            base.OnAppearing();
        }

        private async Task GetUV()
        {
            // Commas become dots, so coordinates stored with a comma decimal separator still form
            // valid query values.
            ApiResponse r = await ApiCaller.Get(String.Format(Variables.WEATHER + "data/2.5/uvi?lat={0}&lon={1}&appid={2}", poi.Latitude.Replace(",", "."), poi.Longitude.Replace(",", "."), Variables.WEATHER_API), null);
            if (r.Successful)
            {
                UVI uvi = JsonConvert.DeserializeObject<UVI>(r.Response);
                indice_uv = uvi.value;
            }
        }
                
        private async Task GetForecast()
        {
            // units=metric makes wind speed arrive in metres per second, which is why it is
            // multiplied by 3.6 below.
            ApiResponse r = await ApiCaller.Get(String.Format(Variables.WEATHER + "data/2.5/forecast?lat={0}&lon={1}&appid={2}&units=metric&lang=fr", poi.Latitude.Replace(",", "."), poi.Longitude.Replace(",", "."), Variables.WEATHER_API), null);
            if (r.Successful)
            {
                try
                {
                    ForecastInfo forecast = JsonConvert.DeserializeObject<ForecastInfo>(r.Response);
                    List<List> prevs = new List<List>();
                    foreach (List l in forecast.list)
                    {
                        DateTime dt;
                        dt = DateTime.Parse(l.dt_txt);
                        // Keeps one entry per day, the one timed at 12:00, and drops entries at
                        // every other hour.
                        if (dt.Hour == 12)
                        {
                            prevs.Add(l);
                        }
                    }
                    ObservableCollection<MeteoBinding> OC = new ObservableCollection<MeteoBinding>();
                    // The UV request returns a single value, so only the first kept entry shows it
                    // and later days show X.
                    bool uv = true;
                    foreach (List l in prevs)
                    {
                        MeteoBinding mb = new MeteoBinding();
                        mb.position = poi.Position;
                        mb.description = l.weather[0].description;
                        mb.nuage = Picto(l.weather[0].icon);
                        mb.temperature = l.main.temp.ToString("0") + "°";
                        mb.humidite = String.Format("{0} %", l.main.humidity);
                        mb.pression = String.Format("{0} hpa", l.main.pressure);
                        // For example, 5 m/s becomes 18.0 Km/h.
                        mb.vitesse_vent = String.Format("{0:N1} Km/h", l.wind.speed * 3.6);
                        mb.visibilite = String.Format("{0} %", l.clouds.all);
                        DateTime d = Weather.ConvertDate(l.dt);
                        heure_doree(d, mb);                        
                        mb.date = d.ToString("dddd dd MMMM").ToUpper();
                        if (uv) 
                        {
                            mb.uv = indice_uv.ToString("N0");
                            mb.couleur_uv = GetColorUV(indice_uv);
                            uv = false;
                        } else
                        {
                            mb.uv = "X";
                        }
                        // When KP.Select finds nothing, the index defaults to "0", which the
                        // int.Parse below then reads.
                        KP k = KP.Select(d);
                        if (k != null)
                        {
                            mb.kp = k.indice.ToString("N0");                            
                        } else
                        {
                            mb.kp = "0";
                        }
                        mb.direction_vent = DirectionVent(l.wind.deg);                        
                        mb.couleur_temperature = GetColorTmp(l.main.temp);
                        mb.couleur_vent = GetColorVent(l.wind.speed * 3.6);
                        mb.couleur_kp= GetColorKP(int.Parse(mb.kp));
                        OC.Add(mb);
                    }
                    this.BindingContext = OC; 
                }
                catch (Exception e)
                {
                    await DisplayAlert("Bulletin météo", e.Message, "OK");
                }
            }
            else
            {
                await DisplayAlert("Bulletin météo", "Aucune information reçue (2)", "OK");
            }
        }

        private void heure_doree(DateTime dt, MeteoBinding mb)
        {
            double r = 0; double s = 0;
            // The code reads s as sunset and r as sunrise, each in fractional hours, so 21.5
            // formats as 21:30.
            sunriset.SunriseSunset(dt.Year, dt.Month, dt.Day, poi.latitude, poi.longitude, out s, out r);
            TimeSpan sunset = TimeSpan.FromHours(s);
            TimeSpan sunrise = TimeSpan.FromHours(r);
            mb.sunset = sunset.ToString("hh\\:mm");
            mb.sunrise = sunrise.ToString("hh\\:mm");
        }

        private string DirectionVent(int d)
        {
            // The modulo brings 360 and above back into range, so 405 becomes 45 and then sector
            // 1.
            int n = d % 360;            
            // Rounded to the nearest of the eight sectors: 0–22 degrees gives 0, 23–67 gives 1, and
            // 338–359 wraps back to 0. A negative degree would give a negative index.
            n = (int)Math.Round(n / 45.0, 0) % 8;
            return pictos[n];
        }
              

        private string Picto(string code)
        {
            switch (code)
            {
                case "01d":
                    return "\uf00d";
                case "02d":
                    return "\uf031";
                case "03d":
                    return "\uf041";
                case "04d":
                    return "\uf023";
                case "09d":
                    return "\uf018";
                case "10d":
                    return "\uf009";
                case "11d":
                    return "\uf00e";
                case "13d":
                    return "\uf017";
                case "50d":
                    return "\uf063";
            }
            // Any code not listed falls back to the same string as 01d.
            return "\uf00d";
        }

        /// <summary>
        /// Temperatures at or below 0 and above 29 share level 8. Up to 24 uses level 1 and up to
        /// 29 uses level 2, so 27.3 maps to GetColor(2).
        /// </summary>
        private Color GetColorTmp(float value)
        {
            if (value <= 0) { return GetColor(8); }
            else if (value <= 24) { return GetColor(1); }
            else if (value <= 29) { return GetColor(2); }
            else return GetColor(8);
        }

        private Color GetColorVent(double value)
        {
            // Scales km/h to tenths of 40. For example, 30 km/h gives 7. Anything under 4 km/h
            // gives 0, and 44 km/h or more gives 11, and both of those reach GetColor's default.
            int v = (int)((value / 40) * 10);
            return GetColor(v);
        }

        /// <summary>
        /// A geomagnetic index of 0 to 3 uses level 1, 4 uses level 2, and anything else uses level
        /// 8.
        /// </summary>
        private Color GetColorKP(int value)
        {
            switch (value)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    return GetColor(1);
                case 4:
                    return GetColor(2);
                default:
                    return  GetColor(8);
            }            
        }


        private Color GetColorUV (double value)
        {
            // The UV index is truncated, so 6.8 uses level 6, while 0 and anything from 11 upward
            // reach the default.
            return GetColor((int)value);
        }


        /// <summary>
        /// Groups levels 1 to 10 into four colours; any other value, including 0 and negatives,
        /// returns the default colour.
        /// </summary>
        private Color GetColor(int value)
        {
            switch (value)
            {
                case 1:
                case 2:
                    return Color.FromHex("4eb400");
                case 3:
                case 4:
                case 5:
                    return Color.FromHex("f7e400");
                case 6:
                case 7:
                    return Color.FromHex("f85900");
                case 8:
                case 9:
                case 10:
                    return Color.FromHex("d8001d");
                default:
                    return Color.FromHex("6B49C8");
            }
        }
    }
}
