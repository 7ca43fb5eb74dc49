// Stand-in for networksearch.api.example (facilities by distance, clinic banners, mobile reviews) and
// maps.googleapis.com (geocode, place autocomplete, place details) from a small gazetteer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ALNOVEX.Stubs.Server
{
    static class Search
    {
        public static void Map(WebApplication app)
        {
            var search = Http.Host(app, "networksearch.api.example");
            search.MapGet("/api/v1/locations", Locations);
            search.MapGet("/api/v1.0/locations", Locations);
            search.MapGet("/api/v1/Clinics/{clinicId:int}", (HttpContext c, Store s, int clinicId) =>
            {
                if (Http.Caller(c) == null)
                {
                    return Http.Unauthorized();
                }
                var f = s.Facilities.FirstOrDefault(x => x.ClinicId == clinicId);
                return f == null ? Http.Error(404, "NotFound", "No clinic " + clinicId)
                    : Results.Json(new { Clinic = new { f.ClinicId, f.ClinicName, bannerUrl = f.BannerUrl } });
            });
            search.MapGet("/api/v1/MobileReviews/{memberId}", (HttpContext c, Store s, string memberId, string appName) =>
            {
                if (Http.Caller(c) == null)
                {
                    return Http.Unauthorized();
                }
                lock (s)
                {
                    var review = s.Reviews.LastOrDefault(r => r["MemberId"]?.ToString() == memberId &&
                        (appName == null || string.Equals(r["AppName"]?.ToString(), appName, StringComparison.OrdinalIgnoreCase)));
                    return Results.Json(new { MobileReview = review });
                }
            });
            search.MapPost("/api/v1/MobileReviews/MobileReview", async (HttpContext c, Store s) =>
            {
                var review = Http.O(await Http.Input(c.Request), "MobileReview");
                if (Http.Caller(c) == null)
                {
                    return Http.Unauthorized();
                }
                if (review == null || Http.S(review, "MemberId") == null || Http.S(review, "AppName") == null)
                {
                    return Http.Error(400, "InvalidReview", "MemberId and AppName are required.");
                }
                var stored = new JsonObject();
                foreach (var pair in review.ToList())
                {
                    review.Remove(pair.Key);
                    stored[pair.Key] = pair.Value;
                }
                lock (s)
                {
                    stored["Id"] = s.Reviews.Count + 1;
                    stored["ReviewDate"] = DateTime.UtcNow.ToString("o");
                    s.Reviews.Add(stored);
                }
                return Results.Json(new { MobileReview = stored });
            });

            var maps = Http.Host(app, "maps.googleapis.com");
            maps.MapGet("/maps/api/geocode/json", (Store s, string address, string key) =>
            {
                // Any non-empty key is accepted here, while the real Google Maps APIs check the
                // key itself and deny keys they do not know.
                if (string.IsNullOrEmpty(key))
                {
                    return Results.Json(new { status = "REQUEST_DENIED", error_message = "You must use an API key.", results = new object[0] });
                }
                // At most one result comes back, the best-ranked gazetteer entry, and it has no
                // address_components, whereas the real Geocoding API can return several results
                // that carry address components.
                var found = Find(s, address).Take(1).Select(p => new
                {
                    formatted_address = p.Description,
                    geometry = new { location = new { lat = p.Lat, lng = p.Lng }, location_type = "APPROXIMATE" },
                    place_id = p.PlaceId,
                    types = p.Types
                }).ToList();
                return Results.Json(new { status = found.Count > 0 ? "OK" : "ZERO_RESULTS", results = found });
            });
            maps.MapGet("/maps/api/place/autocomplete/json", (Store s, string input, string components, string key) =>
            {
                if (string.IsNullOrEmpty(key))
                {
                    return Results.Json(new { status = "REQUEST_DENIED", error_message = "You must use an API key.", predictions = new object[0] });
                }
                // Only one country filter is read: the real API accepts several joined as
                // country:us|country:pr, but here that text would leave country as
                // "us|country:pr", which matches no place.
                var country = components?.StartsWith("country:") == true ? components.Substring(8) : null;
                var found = Find(s, input).Where(p => country == null || string.Equals(p.Country, country, StringComparison.OrdinalIgnoreCase))
                    .Take(5).Select(p => new
                    {
                        description = p.Description,
                        id = p.PlaceId,
                        place_id = p.PlaceId,
                        reference = p.PlaceId,
                        structured_formatting = new { main_text = p.Name, secondary_text = p.Secondary },
                        types = p.Types
                    }).ToList();
                return Results.Json(new { status = found.Count > 0 ? "OK" : "ZERO_RESULTS", predictions = found });
            });
            maps.MapGet("/maps/api/place/details/json", (Store s, string place_id, string key) =>
            {
                if (string.IsNullOrEmpty(key))
                {
                    return Results.Json(new { status = "REQUEST_DENIED", error_message = "You must use an API key." });
                }
                // The result holds only place_id, name, formatted_address, geometry and types,
                // fewer fields than a real Place Details response.
                var p = s.Places.FirstOrDefault(x => x.PlaceId == place_id);
                return p == null ? Results.Json(new { status = "NOT_FOUND" }) : Results.Json(new
                {
                    status = "OK",
                    result = new
                    {
                        place_id = p.PlaceId,
                        name = p.Name,
                        formatted_address = p.Description,
                        geometry = new { location = new { lat = p.Lat, lng = p.Lng } },
                        types = p.Types
                    }
                });
            });
        }

        /// <summary>
        /// Facilities within Distance miles (default 25) of Latitude/Longitude, nearest first, limited to the asked
        /// Contracts and ClinicName when given, paged by PageNum/PageSize when PageSize is given.
        /// </summary>
        static IResult Locations(HttpContext context, Store store)
        {
            if (Http.Caller(context) == null)
            {
                return Http.Unauthorized();
            }
            var query = context.Request.Query;
            double Number(string name, double fallback) =>
                double.TryParse(query[name].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : fallback;
            if (!query.ContainsKey("Latitude") || !query.ContainsKey("Longitude"))
            {
                return Http.Error(400, "LocationRequired", "Latitude and Longitude are required.");
            }
            double lat = Number("Latitude", 0), lon = Number("Longitude", 0);
            var radius = Number("Distance", 0) > 0 ? Number("Distance", 0) : 25;
            var contracts = query["Contracts"].Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            var name = query["ClinicName"].ToString();
            var matches = store.Facilities
                .Select(f => (f, miles: Miles(lat, lon, f.Lat, f.Long)))
                .Where(x => x.miles <= radius && (contracts.Count == 0 || x.f.Contracts.Intersect(contracts).Any()) &&
                            (name.Length == 0 || x.f.ClinicName.Contains(name, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(x => x.miles)
                .ToList();
            var size = (int)Number("PageSize", 0);
            var page = Math.Max(1, (int)Number("PageNum", 1));
            var shown = size > 0 ? matches.Skip((page - 1) * size).Take(size).ToList() : matches;
            return Results.Json(new
            {
                Meta = new { PageCount = size > 0 ? (matches.Count + size - 1) / size : 1, TotalResultsCount = matches.Count },
                locations = shown.Select(x => new
                {
                    x.f.ClinicId,
                    x.f.DocId,
                    DrDocId = 0,
                    x.f.ClinicName,
                    x.f.ClinicParentName,
                    x.f.Address,
                    x.f.City,
                    x.f.State,
                    x.f.Zip,
                    x.f.Phone,
                    PhoneNumber = x.f.Phone,
                    Distance = Math.Round(x.miles, 2),
                    x.f.Type,
                    x.f.Tier,
                    x.f.Lat,
                    x.f.Long,
                    x.f.ImageUrl,
                    ProfileImageFound = x.f.ImageUrl != null
                })
            });
        }

        /// <summary>Great-circle distance in miles.</summary>
        public static double Miles(double lat1, double lon1, double lat2, double lon2)
        {
            const double EarthMiles = 3958.8;
            double Rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) +
                    Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
            return 2 * EarthMiles * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>Gazetteer entries for a text: whole-description and zip matches first, then word prefixes.</summary>
        static IEnumerable<Place> Find(Store store, string text)
        {
            string Norm(string s) => new string((s ?? "").ToLowerInvariant().Where(ch => char.IsLetterOrDigit(ch) || ch == ' ').ToArray()).Trim();
            var wanted = Norm(text);
            if (wanted.Length == 0)
            {
                return Enumerable.Empty<Place>();
            }
            var words = wanted.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return store.Places
                .Select(p => (p, d: Norm(p.Description)))
                .Select(x => (x.p, rank: x.d == wanted ? 0 : x.d.StartsWith(wanted) ? 1 : x.d.Contains(wanted) ? 2 :
                    words.All(w => x.d.Split(' ').Any(dw => dw.StartsWith(w))) ? 3 : 9))
                .Where(x => x.rank < 9)
                .OrderBy(x => x.rank)
                .Select(x => x.p);
        }
    }
}
