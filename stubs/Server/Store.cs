// Stand-in for the app's web service, weather API and place-search API: the state they share, loaded from data/*.json
// at start and kept in memory for one server instance. Tests read what the server received from here.
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace FenbeLix.Server;

public class Spot
{
    public uint id; public double lat, lon; public int type, acces, plafond, evaluation, vues;
    public string lieu, pays, pilote, video, notes; public DateTime date;
    public List<string> photos = new();
    public List<string[]> comments = new();   // [date dd/MM/yyyy, pseudo, texte]
}

public class Pilot
{
    public int id; public string pseudo, password, email, prenom, nom, departement, date, avatar, drones, materiels;
    public string site_web, blog, youtube, facebook, twitter, instagramm; public bool newsletter;
    public List<uint> favorites = new();
}

public class Place { public string name, cp, county, state; public double lat, lon; }

/// <summary>A flight zone: a box [south, west, north, east] or a circle (lat, lon, km); plafond in metres, 0 = forbidden.</summary>
public class Zone { public string name; public int plafond; public double[] box; public double lat, lon, km; }

public class CheckItem { public string reference, libelle, commentaires, url; }

// What the app posts (form field "request", JSON written by Newtonsoft from its classes).
public class ContactRequest { public string sujet, nom, email, demande; }
public class CommentRequest { public string id, spot, texte; }
public class SpotRequest { public string id, reference, type, acces, pays, lieu, description, video, latitude, longitude, image, extension; }
public class AccountRequest
{
    public string prenom, nom, email, pseudo, password, drones, materiels, site_web, youtube, facebook, twitter, instagramm, avatar, avatar_extension;
    public bool newletter;
}

public class Store
{
    internal static readonly JsonSerializerOptions Options = new() { IncludeFields = true, PropertyNameCaseInsensitive = true };

    public List<Spot> Spots; public List<Pilot> Pilots; public List<Place> Places; public List<Zone> Zones;
    public List<CheckItem> Checklist; public int[] Kp;

    // Received from the app
    public List<ContactRequest> Contacts = new();
    public List<CommentRequest> Comments = new();
    public List<SpotRequest> SpotsAdded = new();
    public List<SpotRequest> SpotsModified = new();
    public List<AccountRequest> AccountsCreated = new();
    public List<AccountRequest> ProfileUpdates = new();
    public List<string> PasswordResets = new();
    public Dictionary<string, byte[]> Images = new();   // uploaded photos and avatars by file name

    // Routes that are down (last path segment, e.g. "spots.ashx"): they answer 503 Service Unavailable.
    public HashSet<string> Unavailable = new();

    public static Store Load() => new()
    {
        Spots = Read<List<Spot>>("spots"), Pilots = Read<List<Pilot>>("pilots"), Places = Read<List<Place>>("places"),
        Zones = Read<List<Zone>>("zones"), Checklist = Read<List<CheckItem>>("checklist"), Kp = Read<int[]>("kp"),
    };

    static T Read<T>(string name)
    {
        using var s = Assembly.GetExecutingAssembly().GetManifestResourceStream($"data.{name}.json");
        return JsonSerializer.Deserialize<T>(s, Options);
    }

    public Spot Spot(uint id) => Spots.FirstOrDefault(s => s.id == id);
    public Pilot Pilot(int id) => Pilots.FirstOrDefault(p => p.id == id);
    public Pilot Pilot(string pseudo) => Pilots.FirstOrDefault(p => string.Equals(p.pseudo, pseudo?.Trim(), StringComparison.OrdinalIgnoreCase));
    public Pilot PilotByEmail(string email) => Pilots.FirstOrDefault(p => string.Equals(p.email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>KP index of a day, taken in turn from the data list.</summary>
    public int KpOf(DateTime day) => Kp[(int)((day.Date - new DateTime(2000, 1, 1)).TotalDays % Kp.Length)];

    /// <summary>The most restrictive zone containing the point, or null.</summary>
    public Zone ZoneAt(double lat, double lon) => Zones
        .Where(z => z.box != null ? lat >= z.box[0] && lon >= z.box[1] && lat <= z.box[2] && lon <= z.box[3] : Geo.Km(lat, lon, z.lat, z.lon) <= z.km)
        .OrderBy(z => z.plafond).FirstOrDefault();

    public Place Nearest(double lat, double lon, double maxKm) => Places
        .Select(p => (p, d: Geo.Km(lat, lon, p.lat, p.lon))).Where(x => x.d <= maxKm).OrderBy(x => x.d).Select(x => x.p).FirstOrDefault();
}

public static class Geo
{
    public static double Km(double lat1, double lon1, double lat2, double lon2)
    {
        double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
        double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>Lower case, no accents, words separated by one space ("Saint-Étienne" gives "saint etienne").</summary>
    public static string Norm(string s)
    {
        var b = new StringBuilder();
        foreach (char c in (s ?? "").Normalize(NormalizationForm.FormD))
        {
            if (char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.NonSpacingMark) continue;
            b.Append(char.IsLetterOrDigit(c) ? char.ToLowerInvariant(c) : ' ');
        }
        return string.Join(' ', b.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }
}
