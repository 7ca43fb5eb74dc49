// Stand-in for the member back ends: fitnessmember.api.example (member record, search info), incentive.api.example
// (plans, reward tag), api.activityprogram.example (activity user) and customization.api.example (logos, contact info).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ALNOVEX.Stubs.Server
{
    static class Members
    {
        static readonly string[] Benefits = { "HasActiveAndFit", "HasSilverAndFit", "HasActiveAndFitOnDemand", "HasHealthyRoads", "HasExerciseRewards" };

        public static void Map(WebApplication app)
        {
            var fitness = Http.Host(app, "fitnessmember.api.example");
            Http.MapAuth(fitness, "/authenticate");
            fitness.MapGet("/FitnessAppMember", (HttpContext c, Store s) =>
            {
                var m = Http.Caller(c);
                if (m == null)
                {
                    return Http.Unauthorized();
                }
                var attributes = new JsonObject { ["HasIncentives"] = m.HasIncentives };
                foreach (var benefit in Benefits)
                {
                    attributes[benefit] = benefit == m.BenefitAttributeName;
                }
                return Results.Json(new
                {
                    member = new
                    {
                        m.MemberId,
                        m.FirstName,
                        m.LastName,
                        m.DateOfBirth,
                        m.Email,
                        m.GroupNumber,
                        m.EligPlanID,
                        m.Contracts,
                        m.BenefitAttributeName,
                        m.Connected,
                        BenefitAttributesList = attributes
                    },
                    Logo = Client(s, m)?["CobrandColorLogoUrl"]?.ToString()
                });
            });
            fitness.MapGet("/SearchInfo", (HttpContext c, Store s, string ContractId, string GroupId, string Benefit) =>
            {
                var m = Http.Caller(c);
                if (m == null)
                {
                    return Http.Unauthorized();
                }
                if ((ContractId != null && !m.Contracts.Contains(ContractId)) || (GroupId != null && GroupId != m.GroupNumber))
                {
                    return Http.Error(400, "InvalidContract", "The contract or group is not the member's.");
                }
                var benefit = string.IsNullOrEmpty(Benefit) || Benefit == "None" ? m.BenefitAttributeName : Benefit;
                var info = s.Content["SearchInfo"][benefit] ?? s.Content["SearchInfo"]["Default"];
                return Results.Json(info);
            });

            var incentive = Http.Host(app, "incentive.api.example");
            Http.MapAuth(incentive, "/authenticate");
            incentive.MapGet("/plans", (HttpContext c) =>
            {
                var m = Http.Caller(c);
                return m == null ? Http.Unauthorized() : Results.Json(new { Plans = m.HasIncentives ? m.Plans : new System.Collections.Generic.List<JsonObject>() });
            });
            incentive.MapGet("/HasRewardTag", (HttpContext c) =>
            {
                var m = Http.Caller(c);
                return m == null ? Http.Unauthorized() : Results.Json(new { HasRewardTag = m.HasIncentives && m.HasRewardTag });
            });

            var activity = Http.Host(app, "api.activityprogram.example");
            activity.MapGet("/api/user", (HttpContext c, Store s, string product) =>
            {
                var m = Http.Caller(c);
                if (m == null)
                {
                    return Http.Unauthorized();
                }
                if (string.IsNullOrEmpty(product))
                {
                    return Http.Error(400, "ProductRequired", "The product is required.");
                }
                return Results.Json(new
                {
                    UserId = "vld-" + m.MemberId,
                    AuthenticationToken = s.Issue(m, "activity", s.BearerTokenLifetime).Value,
                    OrganizationId = "org-" + product,
                    AccessToken = s.Issue(m, "activity", s.BearerTokenLifetime).Value
                });
            });

            var customization = Http.Host(app, "customization.api.example");
            Http.MapAuth(customization, "/authenticate");
            Http.MapAuth(customization, "/auth");
            customization.MapGet("/Logo", (HttpContext c, Store s) =>
            {
                var m = Http.Caller(c);
                if (m == null)
                {
                    return Http.Unauthorized();
                }
                var client = Client(s, m);
                return Results.Json(new
                {
                    Logo = new
                    {
                        Id = client?["Id"]?.ToString(),
                        HideSiteLogo = (bool?)client?["HideSiteLogo"] ?? false,
                        CobrandColorLogoUrl = client?["CobrandColorLogoUrl"]?.ToString(),
                        CobrandWhiteLogoUrl = client?["CobrandWhiteLogoUrl"]?.ToString()
                    }
                });
            });
            customization.MapGet("/CustomLogo", (HttpContext c, Store s) =>
            {
                var m = Http.Caller(c);
                if (m == null)
                {
                    return Http.Unauthorized();
                }
                var client = Client(s, m);
                return Results.Json(new
                {
                    CustomLogo = new
                    {
                        HideSiteLogo = (bool?)client?["HideSiteLogo"] ?? false,
                        IsCustomized = client != null,
                        CobrandColorLogo = new { CobrandLogoUrl = client == null ? null : new Uri(client["CobrandColorLogoUrl"].ToString()).AbsolutePath }
                    }
                });
            });
            customization.MapGet("/logos/{name}", (string name, Store s) =>
            {
                var client = s.Content["Clients"].AsArray().FirstOrDefault(x =>
                    x["CobrandColorLogoUrl"].ToString().EndsWith("/" + name) || x["CobrandWhiteLogoUrl"].ToString().EndsWith("/" + name));
                if (client == null)
                {
                    return Results.NotFound();
                }
                var fill = name.Contains("white") ? "#FFFFFF" : "#1B5E8C";
                return Results.Content($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"240\" height=\"60\" viewBox=\"0 0 240 60\"><text x=\"10\" y=\"40\" font-size=\"28\" fill=\"{fill}\">{client["Name"]}</text></svg>", "image/svg+xml");
            });
            customization.MapGet("/BusinessInfo", (HttpContext c, Store s, string Site) =>
                Http.Caller(c) == null ? Http.Unauthorized() : Results.Json(new { BusinessInfo = s.Content["BusinessInfo"][Site ?? ""] ?? s.Content["BusinessInfo"]["Default"] }));
            customization.MapGet("/DefaultBusinessInfo", (Store s) => Results.Json(new { BusinessInfo = s.Content["BusinessInfo"]["Default"] }));
        }

        static JsonNode Client(Store store, Member member) =>
            store.Content["Clients"].AsArray().FirstOrDefault(x => x["Id"].ToString() == member.ClientId);
    }
}
