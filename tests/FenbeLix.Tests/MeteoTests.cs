/*
 * Drives the app from the latest-spots list to a spot's sheet and its forecast page, then
 * recomputes each forecast card from the weather endpoint's own reply for the same coordinates.
 * Ask fetches that reply. Day gives a slot's local date, used for the card title and the KP
 * lookup. Scale gives the expected banded colours.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace FenbeLix.Tests
{
    public class MeteoTests
    {
        static readonly Color Green = Color.FromHex("4eb400"), Yellow = Color.FromHex("f7e400"), Orange = Color.FromHex("f85900"),
            Red = Color.FromHex("d8001d"), None = Color.FromHex("6B49C8");

        /// <summary>Opens the newest spot's sheet from "Les derniers spots" (the app must be started).</summary>
        internal static FicheSpot OpenSheet()
        {
            Phone.Menu("Les derniers spots");
            // Item 0 is taken as the newest spot, and setting SelectedItem acts as the user's tap.
            var list = Phone.Find<ListView>(Phone.Wait<LesDerniersSpots>()).First();
            var spot = ((ObservableCollection<POI>)list.ItemsSource)[0];
            list.SelectedItem = spot;
            var sheet = Phone.Wait<FicheSpot>();
            // The sheet can appear before its binding is set, so this waits until it shows this
            // very spot.
            Phone.Until(() => sheet.BindingContext == spot, "the sheet shows the spot");
            return sheet;
        }

        internal static void Action(FicheSpot sheet, string icon) => Phone.Click(Phone.Find<Button>(sheet).First(b => b.Text == icon));

        static List<MeteoBinding> OpenWeather(FicheSpot sheet)
        {
            Action(sheet, "\uEC5F");
            var page = Phone.Wait<Meteo2>();
            // The page gets its collection only once the forecast has loaded.
            Phone.Until(() => page.BindingContext is ObservableCollection<MeteoBinding>, "the forecast is shown");
            return ((ObservableCollection<MeteoBinding>)page.BindingContext).ToList();
        }

        /// <summary>
        /// Queries Variables.WEATHER for forecast or uvi data at the spot's coordinates, in metric
        /// units and French, and blocks until the reply arrives.
        /// </summary>
        static JObject Ask(string what, POI poi) => JObject.Parse(new HttpClient().GetStringAsync(string.Format(
            "{0}data/2.5/{1}?lat={2}&lon={3}&appid=x&units=metric&lang=fr", Variables.WEATHER, what, poi.Latitude, poi.Longitude)).Result);

        static DateTime Day(JToken slot) => DateTimeOffset.FromUnixTimeSeconds((long)slot["dt"]).LocalDateTime.Date;

        /// <summary>
        /// For example, 4 gives Yellow and 8 gives Red, while 0, negatives and values above 10 give
        /// None.
        /// </summary>
        static Color Scale(int v) => v >= 1 && v <= 2 ? Green : v >= 3 && v <= 5 ? Yellow : v >= 6 && v <= 7 ? Orange : v >= 8 && v <= 10 ? Red : None;

        /// <summary>The text shown beside an icon of a day's card.</summary>
        static string Beside(View card, string icon)
        {
            var labels = Phone.Find<Label>(card).ToList();
            // If no label has the icon, FindIndex gives -1 and the first label is returned.
            return labels[labels.FindIndex(l => l.Text == icon) + 1].Text;
        }

        [Fact]
        public void WeatherShowsEachDayAtNoonWithUvSunAndKpAndOpensWindy()
        {
            Phone.StartWithSpots();
            var sheet = OpenSheet();
            var poi = (POI)sheet.BindingContext;
            var cards = OpenWeather(sheet);

            var forecast = Ask("forecast", poi);
            // Only the noon slots are kept, one per day, and they are matched to the cards in
            // order.
            var noons = forecast["list"].Where(s => ((string)s["dt_txt"]).EndsWith(" 12:00:00")).ToList();
            Assert.Equal(noons.Count, cards.Count);
            Assert.Equal(5, cards.Select(c => c.date).Distinct().Count());
            for (int i = 0; i < cards.Count; i++)
            {
                var s = noons[i];
                Assert.Equal(Day(s).ToString("dddd dd MMMM").ToUpper(), cards[i].date);
                Assert.Equal((string)s["weather"][0]["description"], cards[i].description);
                Assert.Equal(((float)s["main"]["temp"]).ToString("0") + "°", cards[i].temperature);
                // The card's visibilite is compared with the cloud cover percentage.
                Assert.Equal($"{s["main"]["humidity"]} %|{s["main"]["pressure"]} hpa|{s["clouds"]["all"]} %", $"{cards[i].humidite}|{cards[i].pression}|{cards[i].visibilite}");
                // Wind comes in m/s, so 5 m/s times 3.6 gives 18 km/h, shown with one decimal.
                Assert.Equal(string.Format("{0:N1} Km/h", (double)s["wind"]["speed"] * 3.6), cards[i].vitesse_vent);
                Assert.Equal(Phone.Store.KpOf(Day(s)).ToString(), cards[i].kp);
                // Only the first card shows the UV index, rounded to a whole number; the later
                // cards show X.
                Assert.Equal(i == 0 ? ((double)Ask("uvi", poi)["value"]).ToString("N0") : "X", cards[i].uv);
            }

            // Sunrise and sunset of the first day, in universal time as the card says, against the service's own.
            var card = new MeteoTemplate { BindingContext = cards[0] };
            Assert.Contains(Phone.Find<Label>(card), l => l.Text == "Heure universelle");
            var rise = DateTimeOffset.FromUnixTimeSeconds((long)forecast["city"]["sunrise"]).UtcDateTime.TimeOfDay;
            var set = DateTimeOffset.FromUnixTimeSeconds((long)forecast["city"]["sunset"]).UtcDateTime.TimeOfDay;
            // The label must fall within 30 minutes of the service's time, for example between
            // 06:00 and 07:00 for a sunrise at 06:30.
            Assert.InRange(TimeSpan.Parse(Beside(card, "\uf051")), rise.Add(TimeSpan.FromMinutes(-30)), rise.Add(TimeSpan.FromMinutes(30)));
            Assert.InRange(TimeSpan.Parse(Beside(card, "\uf052")), set.Add(TimeSpan.FromMinutes(-30)), set.Add(TimeSpan.FromMinutes(30)));

            Phone.Tap(Phone.Find<StackLayout>(card).First(v => v.GestureRecognizers.Count > 0));
            // Opened records each launched address, and the last one must be Windy at the spot's
            // coordinates.
            Assert.Equal($"[launcher] https://www.windy.com/?wind,surface,{poi.Latitude},{poi.Longitude},14", Xamarin.Essentials.StandIn.Opened.Last());
        }

        [Fact]
        public void ColoursFollowTheirScalesAndAMissingKpIsZero()
        {
            Phone.StartWithSpots();
            var sheet = OpenSheet();
            var poi = (POI)sheet.BindingContext;
            var noons = Ask("forecast", poi)["list"].Where(s => ((string)s["dt_txt"]).EndsWith(" 12:00:00")).ToList();
            // The sheet stored the KP table; this one has no entry for the third day.
            var kps = new double?[] { 4, 5, null, 3, 9 };
            // The entries are stored after the sheet opens and before the forecast page, keyed by
            // each noon slot's local date, so the page reads these values.
            KP.Insert(Enumerable.Range(0, 5).Where(i => kps[i] != null).Select(i => new KP { date = Day(noons[i]), indice = kps[i].Value }).ToList());

            var cards = OpenWeather(sheet);
            // The day with no entry shows 0, and the expected colours then make 0, 3 and 4 green
            // and 5 and 9 red.
            Assert.Equal(new[] { "4", "5", "0", "3", "9" }, cards.Select(c => c.kp));
            Assert.Equal(new[] { Green, Red, Green, Green, Red }, cards.Select(c => c.couleur_kp));
            for (int i = 0; i < cards.Count; i++)
            {
                float t = (float)noons[i]["main"]["temp"];
                Assert.Equal(t <= 0 || t > 29 ? Red : Green, cards[i].couleur_temperature);
                // For example, 5 m/s gives 18 km/h, which scaled to 10 at 40 km/h is 4.5,
                // truncated to 4, so Yellow.
                Assert.Equal(Scale((int)((double)noons[i]["wind"]["speed"] * 3.6 / 40 * 10)), cards[i].couleur_vent);
            }
            Assert.Equal(Scale((int)(double)Ask("uvi", poi)["value"]), cards[0].couleur_uv);
            Assert.All(cards.Skip(1), c => Assert.Equal(default(Color), c.couleur_uv));
        }

        [Fact]
        public void AFailedForecastShowsBulletinMeteo()
        {
            var spot = Phone.Store.Spots[0];
            var (lat, date) = (spot.lat, spot.date);
            try
            {
                spot.lat = 95;                      // the weather service refuses the place
                // Dating the spot now makes it the newest one, which OpenSheet opens. It is
                // changed before the start so the app downloads it.
                spot.date = DateTime.Now;
                Phone.StartWithSpots();
                Action(OpenSheet(), "\uEC5F");
                Phone.Wait<Meteo2>();
                Phone.Until(() => Phone.Alerts.Any(a => a.Title == "Bulletin météo"), "the weather alert");
            }
            finally
            {
                (spot.lat, spot.date) = (lat, date);
            }
            Assert.Equal("Aucune information reçue (2)", Phone.Alerts.Last().Message);
        }
    }
}
