// Stand-in for the app's web service: ws-3.5/*.ashx, photos, map tiles and the site's pages, each route written from the
// app's callers and answering in the shapes its classes read (POI, UPDATE_SPOT, AUTH, MEMBRE, RESPONSE, MYFAVORITE, ...).
// GETs take query parameters; POSTs carry one form field "request" holding the JSON of the app's request class.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;

namespace FenbeLix.Server;

/// <summary>
/// Keeps all accounts, spots, comments, favourites and uploads in the shared Store, so every change
/// lasts only for one server instance, and the ws-3.5 routes run under a lock on that store.
/// </summary>
static class WebService
{
    // Display names of tTypeSpot and tAccessibilité (the app posts them), metres of tPlafondVol (last one: Interdit)
    internal static readonly string[] Types = { "Non précisé", "Montagne", "Eau", "Insolite", "Patrimoine", "FPV Racing", "Indoor", "Photogrammétrie aérienne" };
    internal static readonly string[] Acces = { "Non précisé", "Accès direct en voiture", "Accès à pied < 1 000 m.", "Accès à pied > 1 000 m." };
    internal static readonly int[] Metres = { 30, 50, 60, 100, 150, 10, 120, 90, 70, 122, 0 };
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Map(WebApplication app, Store s)
    {
        const string ws = "/ws-3.5/";
        void Get(string path, Func<HttpRequest, IResult> handle) => app.MapGet(ws + path, (HttpRequest r) => { lock (s) return handle(r); });
        void Post<T>(string path, Func<T, HttpRequest, object> handle) where T : class => app.MapPost(ws + path, async (HttpRequest r) =>
        {
            T body = null;
            try { body = JsonSerializer.Deserialize<T>((await r.ReadFormAsync())["request"].ToString(), Store.Options); } catch (Exception) { }
            if (body == null) return StubServer.Ok(Resp(false, "Requête invalide."), 400);
            lock (s) return StubServer.Ok(handle(body, r));
        });
        Pilot PilotOf(string id) => int.TryParse(id, out int n) ? s.Pilot(n) : null;
        Spot SpotOf(string id) => uint.TryParse(id, out uint n) ? s.Spot(n) : null;

        Get("spots.ashx", r => StubServer.Ok(s.Spots.Select(x => Wire(s, x)).ToList()));
        Get("fiche-spot.ashx", r =>
        {
            string id = Q(r, "id").Trim();
            var x = SpotOf(id);
            if (x == null) return uint.TryParse(id, out _) ? Results.NotFound() : Results.Text("");
            x.vues++;
            return StubServer.Ok(new
            {
                notes = x.notes,
                commentaires = string.Join("$", x.comments.Select(c => $"{c[0]}#{c[1]}#{Avatar(s, r, c[1])}#{c[2]}")),
                kps = Enumerable.Range(0, 6).Select(d => Day(DateTime.Today.AddDays(d))).Select(d => new { date = d, indice = (double)s.KpOf(d) }).ToList(),
            });
        });
        Get("oubli.ashx", r => Forgotten(s, Q(r, "email").Replace(' ', '+')));
        Get("fiche-membre.ashx", r => s.Pilot(Q(r, "id")) is Pilot p ? StubServer.Ok(Member(s, r, p)) : Results.NotFound());
        Get("profil.ashx", r =>
        {
            if (PilotOf(Q(r, "id")) is not Pilot p) return Results.NotFound();
            var m = Member(s, r, p);
            m["prenom"] = p.prenom; m["nom"] = p.nom; m["email"] = p.email; m["newletter"] = p.newsletter;
            return StubServer.Ok(m);
        });
        Get("auth.ashx", r =>
        {
            var p = s.Pilot(Q(r, "u")) ?? s.PilotByEmail(Q(r, "u"));
            bool ok = p != null && p.password == FromBase64(Q(r, "p").Replace(' ', '+'));
            return StubServer.Ok(ok ? new { id = p.id, pseudo = p.pseudo, email = p.email } : new { id = 0, pseudo = (string)null, email = (string)null });
        });
        Post<AccountRequest>("create-user.ashx", (a, r) =>
        {
            s.AccountsCreated.Add(a);
            string pass = FromBase64(a.password);
            if (Empty(a.pseudo) || Empty(a.email) || Empty(pass)) return Resp(false, "Le pseudo, l'email et le mot de passe sont obligatoires.");
            if (s.Pilot(a.pseudo) != null) return Resp(false, "Ce pseudo est déjà utilisé.");
            if (s.PilotByEmail(a.email) != null) return Resp(false, "Un compte existe déjà avec cet email.");
            var p = new Pilot { id = s.Pilots.Max(o => o.id) + 1, pseudo = a.pseudo.Trim(), password = pass, email = a.email.Trim().ToLowerInvariant(), date = DateTime.Today.ToString("yyyy-MM-dd"), departement = "", blog = "" };
            Apply(s, p, a, false);
            s.Pilots.Add(p);
            return Resp(true, $"Bienvenue {p.pseudo}, votre compte a été créé. Vous pouvez maintenant vous connecter.");
        });
        Post<AccountRequest>("update-profil.ashx", (a, r) =>
        {
            s.ProfileUpdates.Add(a);
            if ((s.Pilot(a.pseudo) ?? s.PilotByEmail(a.email)) is not Pilot p) return Resp(false, "Compte inconnu.");
            if (FromBase64(a.password) is string pass && pass != "") p.password = pass;
            if (!Empty(a.email)) p.email = a.email.Trim().ToLowerInvariant();
            Apply(s, p, a, true);
            return Resp(true, "Votre profil a été mis à jour.");
        });
        Post<CommentRequest>("add-commentaire.ashx", (c, r) =>
        {
            s.Comments.Add(c);
            if (PilotOf(c.id) is not Pilot p) return Resp(false, "Vous devez être connecté pour ajouter un commentaire.");
            if (SpotOf(c.spot) is not Spot x) return Resp(false, "Spot inconnu.");
            if (Empty(c.texte)) return Resp(false, "Le commentaire n'est pas renseigné.");
            x.comments.Add(new[] { DateTime.Now.ToString("dd/MM/yyyy"), p.pseudo, Clean(c.texte) });
            return Resp(true, "Le commentaire a été ajouté.");
        });
        Post<SpotRequest>("ajout-spot.ashx", (q, r) =>
        {
            s.SpotsAdded.Add(q);
            if (PilotOf(q.id) is not Pilot p) return Resp(false, "Vous devez être connecté pour ajouter un spot.");
            if (!Num(q.latitude, out double lat) || !Num(q.longitude, out double lon)) return Resp(false, "La position du spot est incorrecte.");
            if (Empty(q.lieu) || Empty(q.description)) return Resp(false, "Le lieu et la description sont obligatoires.");
            var x = new Spot { id = s.Spots.Max(o => o.id) + 1, lat = lat, lon = lon, pilote = p.pseudo, date = Now() };
            x.plafond = Array.IndexOf(Metres, s.ZoneAt(lat, lon)?.plafond ?? 120);
            Fill(s, x, q);
            s.Spots.Add(x);
            return Resp(true, $"Merci ! Votre spot n° {x.id} a été ajouté.");
        });
        Post<SpotRequest>("modif-spot.ashx", (q, r) =>
        {
            s.SpotsModified.Add(q);
            if (PilotOf(q.id) is not Pilot p) return Resp(false, "Vous devez être connecté pour modifier un spot.");
            if (SpotOf(q.reference) is not Spot x) return Resp(false, "Spot inconnu.");
            if (!Same(x.pilote, p.pseudo)) return Resp(false, "Vous ne pouvez modifier que vos propres spots.");
            if (Empty(q.lieu) || Empty(q.description)) return Resp(false, "Le lieu et la description sont obligatoires.");
            Fill(s, x, q);
            x.date = Now() > x.date ? Now() : x.date.AddSeconds(1);   // a later date_maj makes the app take the change
            return Resp(true, "Votre spot a été modifié.");
        });
        Post<ContactRequest>("contact.ashx", (c, r) =>
        {
            s.Contacts.Add(c);
            return Empty(c.demande) || Empty(c.email) ? Resp(false, "La demande et l'email sont obligatoires.") : Resp(true, "Votre demande a été transmise.");
        });
        Get("add-my-favorite.ashx", r =>
        {
            if (PilotOf(Q(r, "u")) is not Pilot p) return StubServer.Ok(Resp(false, "Vous devez être connecté."));
            if (SpotOf(Q(r, "d")) is not Spot x) return StubServer.Ok(Resp(false, "Spot inconnu."));
            if (p.favorites.Contains(x.id)) return StubServer.Ok(Resp(false, "Ce spot fait déjà partie de vos favoris."));
            p.favorites.Add(x.id);
            return StubServer.Ok(Resp(true, "Le spot a été ajouté à vos favoris."));
        });
        Get("remove-my-favorite.ashx", r =>
        {
            if (PilotOf(Q(r, "u")) is not Pilot p) return StubServer.Ok(Resp(false, "Vous devez être connecté."));
            bool removed = uint.TryParse(Q(r, "d"), out uint d) && p.favorites.Remove(d);
            return StubServer.Ok(removed ? Resp(true, "Le spot a été retiré de vos favoris.") : Resp(false, "Ce spot ne fait pas partie de vos favoris."));
        });
        Get("my-favorites.ashx", r => StubServer.Ok((PilotOf(Q(r, "u"))?.favorites ?? new()).Select(f => new { reference = f }).ToList()));
        Get("my-checklist.ashx", r => StubServer.Ok(PilotOf(Q(r, "u")) != null ? s.Checklist : new List<CheckItem>()));
        Get("rating.ashx", r =>
        {
            if (SpotOf(Q(r, "id")) is not Spot x) return Results.NotFound();
            x.evaluation++;
            return StubServer.Ok(new { result = true, message = "Votre avis a été pris en compte.", evaluation = x.evaluation });
        });
        Get("utf-grid.ashx", r =>
        {
            if (!Num(Q(r, "lat"), out double lat) || !Num(Q(r, "lon"), out double lon)) return Results.BadRequest();
            var z = Q(r, "p") is "" or "fr" or "FR" ? s.ZoneAt(lat, lon) : null;   // zones are known for France only
            return Results.Text(z == null ? "" : Ceiling(z), "text/plain", Encoding.UTF8);
        });
        Get("fiche-vol.ashx", r => SpotOf(Q(r, "id")) is Spot x ? Results.Bytes(FlightSheet.Write(s, x), "application/pdf") : Results.NotFound());

        // Images: uploaded ones by name, otherwise the blank placeholder
        app.MapGet("/photos/{**name}", (string name) =>
        {
            lock (s) return s.Images.TryGetValue(Path.GetFileName(name), out var b) ? Results.Bytes(b, Mime(name)) : Results.Bytes(StubServer.Png, "image/png");
        });
        app.MapGet("/img/photo-vide.png", () => Results.Bytes(StubServer.Png, "image/png"));
        // Every tile, whatever z, x and y, is the same 1x1 transparent image.
        app.MapGet("/cache/{z}/{x}/{y}.png", () => Results.Bytes(StubServer.Png, "image/png"));

        // The site's pages the app opens in a browser
        app.MapGet("/fiche-spot.aspx", (HttpRequest r) =>
        {
            lock (s) return SpotOf(Q(r, "id")) is Spot x ? Page(x.lieu, $"{x.notes} ({x.lat.ToString(Inv)}, {x.lon.ToString(Inv)}, {x.pilote})") : Results.NotFound();
        });
        app.MapGet("/partenaire.aspx", () => Page("Nos partenaires", "Les offres de nos partenaires pour les télé-pilotes."));
        app.MapGet("/mentions-legales.aspx", () => Page("Mentions légales", "Règles d'utilisation du service FenbeLix et protection des données."));
    }

    /// <summary>A spot as spots.ashx sends it: the one-letter names of POI's JsonProperty attributes.</summary>
    static object Wire(Store s, Spot x) => new
    {
        a = x.id, b = x.lat, c = x.lon, d = x.type, e = Photo(x, 0), f = Photo(x, 1), g = Photo(x, 2), h = Photo(x, 3), i = Photo(x, 4),
        j = x.plafond, k = x.acces, m = x.lieu, n = x.video, o = x.pays, p = x.date, q = x.pilote, r = x.evaluation, s = x.vues,
        t = Types[x.type], u = s.Pilot(x.pilote) != null,
    };

    static Dictionary<string, object> Member(Store s, HttpRequest r, Pilot p)
    {
        var mine = s.Spots.Where(x => Same(x.pilote, p.pseudo)).ToList();
        return new()
        {
            ["photo"] = Avatar(s, r, p.pseudo), ["pseudo"] = p.pseudo, ["departement"] = p.departement,
            ["site_web"] = p.site_web, ["blog"] = p.blog, ["youtube"] = p.youtube, ["facebook"] = p.facebook, ["twitter"] = p.twitter, ["instagramm"] = p.instagramm,
            ["date"] = DateTime.ParseExact(p.date, "yyyy-MM-dd", Inv).ToString("dd/MM/yyyy"), ["nb_spots"] = mine.Count.ToString(),
            ["nb_vues"] = mine.Sum(x => x.vues).ToString(), ["drones"] = p.drones, ["materiels"] = p.materiels,
            ["nb_commentaires"] = mine.Sum(x => x.comments.Count).ToString(),
            ["nb_favoris"] = s.Pilots.Sum(o => o.favorites.Count(f => mine.Any(x => x.id == f))).ToString(),
        };
    }

    /// <summary>Forgotten password: a known email gets a (recorded) reset mail and a non-empty answer; an unknown one an empty body.</summary>
    static IResult Forgotten(Store s, string email)
    {
        if (s.PilotByEmail(email) is not Pilot p) return Results.Text("");
        // The address is only recorded in PasswordResets for tests to read; no mail is sent.
        s.PasswordResets.Add(p.email);
        return StubServer.Ok(Resp(true, $"Un email a été envoyé à {p.email}."));
    }

    static void Fill(Store s, Spot x, SpotRequest q)
    {
        x.type = Label(Types, q.type, x.type);
        x.acces = Label(Acces, q.acces, x.acces);
        x.pays = Empty(q.pays) ? "FR" : q.pays.Trim().ToUpperInvariant();
        x.lieu = q.lieu.Trim();
        x.notes = q.description.Trim();
        x.video = q.video?.Trim() ?? "";
        if (Image(s, q.image, q.extension, $"spot-{x.id}-{DateTime.Now.Ticks}") is string name)
        {
            if (x.photos.Count > 0) x.photos[0] = name; else x.photos.Add(name);
        }
    }

    static void Apply(Store s, Pilot p, AccountRequest a, bool keep)
    {
        string V(string value, string old) => value?.Trim() ?? (keep ? old : "");
        p.prenom = V(a.prenom, p.prenom); p.nom = V(a.nom, p.nom); p.drones = V(a.drones, p.drones); p.materiels = V(a.materiels, p.materiels);
        p.site_web = V(a.site_web, p.site_web); p.youtube = V(a.youtube, p.youtube); p.facebook = V(a.facebook, p.facebook);
        p.twitter = V(a.twitter, p.twitter); p.instagramm = V(a.instagramm, p.instagramm); p.newsletter = a.newletter;
        p.avatar = Image(s, a.avatar, a.avatar_extension, $"avatar-{p.id}-{DateTime.Now.Ticks}") ?? p.avatar ?? "";
    }

    /// <summary>Keeps an uploaded base64 image under a new name, served by /photos/normal/{name}; null if none.</summary>
    static string Image(Store s, string base64, string extension, string stem)
    {
        if (Empty(base64)) return null;
        try { s.Images[stem + (extension ?? ".jpg")] = Convert.FromBase64String(base64); } catch (FormatException) { return null; }
        return stem + (extension ?? ".jpg");
    }

    static int Label(string[] labels, string value, int old)
    {
        string K(string t) => new string((t ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray()).ToLowerInvariant();
        int i = Array.FindIndex(labels, l => K(l) == K(value));
        return i >= 0 ? i : int.TryParse(value, out int n) && n >= 0 && n < labels.Length ? n : old;
    }

    internal static string Ceiling(Zone z) => $"#{z.name}#\n" + (z.plafond == 0 ? "Vol interdit" : $"Hauteur de vol maximale : {z.plafond} m");
    static string Avatar(Store s, HttpRequest r, string pseudo) =>
        $"{r.Scheme}://{r.Host}/" + (s.Pilot(pseudo)?.avatar is string a && a != "" ? "photos/normal/" + a : "img/photo-vide.png");
    static string Photo(Spot x, int i) => i < x.photos.Count ? x.photos[i] : "";
    static object Resp(bool result, string message) => new { result, message };
    static string Q(HttpRequest r, string key) => r.Query[key].ToString();
    static bool Num(string v, out double d) => double.TryParse(v, NumberStyles.Float, Inv, out d);
    static bool Empty(string v) => string.IsNullOrWhiteSpace(v);
    static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    static string Clean(string t) => t.Replace('#', ' ').Replace('$', ' ').Trim();   // # and $ separate the comment fields
    static DateTime Day(DateTime d) => DateTime.SpecifyKind(d.Date, DateTimeKind.Unspecified);
    static DateTime Now() => new DateTime(DateTime.Now.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Unspecified);
    static string Mime(string name) => Path.GetExtension(name).ToLowerInvariant() is ".png" ? "image/png" : "image/jpeg";

    static string FromBase64(string v)
    {
        try { return v == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(v)); } catch (FormatException) { return null; }
    }

    static IResult Page(string title, string body) => Results.Content(
        $"<!DOCTYPE html><html lang=\"fr\"><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head>" +
        $"<body><h1>{WebUtility.HtmlEncode(title)}</h1><p>{WebUtility.HtmlEncode(body)}</p></body></html>", "text/html; charset=utf-8");
}
