// Stand-in for the content back ends: customerservice.api.example (privacy statement, user agreement,
// accreditation/staff), resourcelibrary.api.example (featured items) and every other host the app or its web views
// open (a plain page, or a small image/PDF/style sheet by the path's extension).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ALNOVEX.Stubs.Server
{
    /// <summary>
    /// Serves the content hosts and, through the fallback, every other address with generated
    /// placeholders. Images, style sheets, scripts, PDFs and HTML pages are made up when requested
    /// rather than fetched from a real site.
    /// </summary>
    static class Content
    {
        /// <summary>Hosts that answer only their own API paths (anything else is a 404 there).</summary>
        static readonly string[] ApiHosts =
        {
            "identity.api.example", "mobileidentity.api.example", "fitnessmember.api.example", "networksearch.api.example",
            "sessiontracking.api.example", "incentive.api.example", "customerservice.api.example", "customization.api.example",
            "resourcelibrary.api.example", "api.activityprogram.example", "maps.googleapis.com"
        };

        static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static void Map(WebApplication app)
        {
            var service = Http.Host(app, "customerservice.api.example");
            service.MapGet("/site-content/privacy-statement", (Store s, string TridionResourceId) =>
                TridionResourceId == s.Content["TridionResourceId"].ToString()
                    ? Results.Json(new { PrivacyStementText = s.Content["PrivacyStatement"].ToString() })
                    : Http.Error(404, "NotFound", "No privacy statement " + TridionResourceId));
            service.MapGet("/site-content/accreditation", (Store s, string TridionResourceUniqueKey, string AccreditationType) =>
            {
                var text = s.Content["Accreditation"][AccreditationType ?? ""];
                return text == null || string.IsNullOrEmpty(TridionResourceUniqueKey)
                    ? Http.Error(404, "NotFound", "No accreditation " + AccreditationType)
                    : Results.Json(new { Accreditation = text });
            });
            foreach (var path in new[] { "/site-content/user-agreement", "/user-agreement" })
            {
                service.MapGet(path, (HttpContext c, Store s) => Results.Json(new { UserAgreement = Agreement(s, Http.Caller(c)) }));
                service.MapPut(path, PutAgreement);
            }

            var library = Http.Host(app, "resourcelibrary.api.example");
            foreach (var path in new[] { "/auth", "/auth/{provider}", "/authenticate", "/json/reply/Authenticate" })
            {
                Http.MapAuth(library, path);
            }
            library.MapGet("/featured", (HttpContext c, Store s) =>
            {
                var m = Http.Caller(c);
                if (m == null)
                {
                    return Http.Unauthorized();
                }
                var items = s.Content["Featured"].AsArray().Select(x => new
                {
                    title = x["title"].ToString(),
                    thumbnail = x["thumbnail"].ToString(),
                    id = x["id"].ToString(),
                    duration = x["duration"].ToString(),
                    difficulty = x["difficulty"].ToString(),
                    isFavorite = m.Favorites.Contains(x["id"].ToString())
                });
                return Results.Json(new { topic = new { featuredItems = items } });
            });

            app.MapFallback("{*path}", Page);
        }

        static JsonObject Agreement(Store store, Member member) => new JsonObject
        {
            ["Id"] = (int)store.Content["TridionResourceId"],
            ["Title"] = "User Agreement",
            ["Content"] = store.Content["UserAgreement"].ToString(),
            ["Agreed"] = member?.AgreementAccepted ?? false
        };

        /// <summary>Records the signed-in member's answer to the user agreement and returns it as stored.</summary>
        static async Task<IResult> PutAgreement(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var member = Http.Caller(context);
            if (member == null)
            {
                return Http.Unauthorized();
            }
            var agreement = Http.O(input, "UserAgreement");
            var id = Http.S(input, "UserAgreementId") ?? Http.S(agreement, "Id");
            if (id != store.Content["TridionResourceId"].ToString() || agreement?["Agreed"] == null)
            {
                return Http.Error(400, "InvalidUserAgreement", "UserAgreementId and UserAgreement.Agreed are required.");
            }
            lock (store)
            {
                member.AgreementAccepted = (bool)agreement["Agreed"];
            }
            return Results.Json(new { UserAgreement = Agreement(store, member) });
        }

        /// <summary>
        /// Any path of a web-view or other outside host: a small file by extension, 204 for generate_204, otherwise
        /// a plain HTML page naming the address (titles from data for the known sites).
        /// </summary>
        static IResult Page(HttpContext context)
        {
            var store = context.RequestServices.GetRequiredService<Store>();
            var host = context.Request.Host.Host.ToLowerInvariant();
            var path = context.Request.Path.Value ?? "/";
            if (ApiHosts.Contains(host))
            {
                return Http.Error(404, "NotFound", "No " + context.Request.Method + " " + path + " on " + host);
            }
            var lower = path.ToLowerInvariant();
            if (lower.EndsWith("/generate_204"))
            {
                return Results.StatusCode(204);
            }
            if (lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg") || lower.EndsWith(".gif"))
            {
                // Every raster extension, .jpg and .gif included, gets the same fixed PNG bytes
                // with an image/png type, unlike a real host, which would serve the file that was
                // asked for.
                return Results.Bytes(Png, "image/png");
            }
            if (lower.EndsWith(".svg"))
            {
                return Results.Content("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"64\" height=\"64\"><rect width=\"64\" height=\"64\" fill=\"#DDDDDD\"/></svg>", "image/svg+xml");
            }
            if (lower.EndsWith(".css"))
            {
                return Results.Content("body { font-family: sans-serif; }", "text/css");
            }
            if (lower.EndsWith(".js"))
            {
                return Results.Content("", "application/javascript");
            }
            if (lower.EndsWith(".pdf"))
            {
                var name = path.Substring(path.LastIndexOf('/') + 1);
                var newsletter = store.Content["Newsletters"].AsArray().FirstOrDefault(n => string.Equals(n["PDFName"].ToString(), name, StringComparison.OrdinalIgnoreCase));
                // The PDF is generated here: one page showing the matching newsletter's title, or
                // the file name when no newsletter matches.
                return Results.Bytes(Pdf(newsletter?["Title"]?.ToString() ?? name), "application/pdf");
            }
            var site = store.Content["WebPages"].AsArray().FirstOrDefault(p => (host + path).StartsWith(p["Prefix"].ToString(), StringComparison.OrdinalIgnoreCase));
            var title = WebUtility.HtmlEncode(site?["Title"]?.ToString() ?? host);
            var address = WebUtility.HtmlEncode(context.Request.Scheme + "://" + host + path + context.Request.QueryString);
            var list = "";
            if (host.EndsWith("search.provider-portal.example") && double.TryParse(context.Request.Query["lat"], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) &&
                double.TryParse(context.Request.Query["lng"], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
            {
                // The network search site lists the network's facilities near the place asked, nearest first.
                list = "<ul>" + string.Concat(store.Facilities.Select(f => (f, miles: Search.Miles(lat, lng, f.Lat, f.Long))).Where(x => x.miles <= 25).OrderBy(x => x.miles)
                    .Select(x => $"<li>{WebUtility.HtmlEncode(x.f.ClinicName)}, {WebUtility.HtmlEncode(x.f.City)} ({x.miles.ToString("0.0", CultureInfo.InvariantCulture)} mi)</li>")) + "</ul>";
            }
            // Other pages carry only the title, the encoded address and, on the search site, the
            // facility list, not the real site's content.
            return Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1><p>{address}</p>{list}</body></html>", "text/html; charset=utf-8");
        }

        /// <summary>A one-page PDF showing one line of text.</summary>
        static byte[] Pdf(string text)
        {
            var line = text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var stream = $"BT /F1 18 Tf 72 720 Td ({line}) Tj ET";
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {Encoding.ASCII.GetByteCount(stream)} >>\nstream\n{stream}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append($"{offset:D10} 00000 n \n");
            }
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
