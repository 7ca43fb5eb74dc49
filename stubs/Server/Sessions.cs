// Stand-in for sessiontracking.api.example: workout sessions started (POST), updated/ended (PUT) and listed by
// date range (GET), kept per member.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ALNOVEX.Stubs.Server
{
    static class Sessions
    {
        static readonly string[] DateFormats = { "MM/dd/yyyy HH:mm:ss", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss" };

        public static void Map(WebApplication app)
        {
            var sessions = Http.Host(app, "sessiontracking.api.example");
            Http.MapAuth(sessions, "/authenticate");
            sessions.MapGet("/FitnessSession", List);
            sessions.MapPost("/FitnessSession", Start);
            sessions.MapPut("/FitnessSession", Update);
        }

        static DateTime? Date(string text) =>
            DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d
            : DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;

        static IResult Reply(string message, object result) => Results.Json(new { ResponseMessage = message, ResponseResult = result });

        /// <summary>
        /// Finished or timed sessions that started within StartDate..EndDate (an EndDate at midnight takes in its
        /// whole day), grouped by day, oldest day first.
        /// </summary>
        static IResult List(HttpContext context, Store store, string StartDate, string EndDate)
        {
            var member = Http.Caller(context);
            if (member == null)
            {
                return Http.Unauthorized();
            }
            var from = Date(StartDate);
            var to = Date(EndDate);
            if (from == null || to == null)
            {
                return Http.Error(400, "InvalidDateRange", "StartDate and EndDate are required (MM/dd/yyyy HH:mm:ss).");
            }
            var until = to.Value.TimeOfDay == TimeSpan.Zero ? to.Value.AddDays(1) : to.Value;
            lock (store)
            {
                var history = store.Sessions
                    .Where(s => s.Username == member.Username && s.Duration != null && s.StartDate >= from && s.StartDate < until)
                    .OrderBy(s => s.StartDate)
                    .GroupBy(s => s.StartDate.Date)
                    .ToDictionary(g => g.Key.ToString("yyyy-MM-ddT00:00:00"), g => g.Select(s => new
                    {
                        s.ReferenceId,
                        FacilityId = s.Fields.GetValueOrDefault("FacilityId"),
                        FacilityName = s.Fields.GetValueOrDefault("FacilityName"),
                        FacilityAddress = s.Fields.GetValueOrDefault("FacilityAddress"),
                        FacilityCity = s.Fields.GetValueOrDefault("FacilityCity"),
                        StartDate = s.StartDate.ToString("yyyy-MM-ddTHH:mm:ss"),
                        EndDate = s.EndDate?.ToString("yyyy-MM-ddTHH:mm:ss"),
                        s.Duration,
                        s.IsSessionDone,
                        s.SessionEndAction
                    }).ToList());
                return Reply("Success", new { SessionHistory = history });
            }
        }

        static async Task<IResult> Start(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var member = Http.Caller(context);
            if (member == null)
            {
                return Http.Unauthorized();
            }
            var reference = Http.S(input, "ReferenceId");
            var start = Date(Http.S(input, "StartDate"));
            if (reference == null || start == null)
            {
                return Http.Error(400, "InvalidSession", "ReferenceId and StartDate are required.");
            }
            lock (store)
            {
                // A session sent again (the app re-posts unsynced starts) is kept once.
                var session = store.Sessions.FirstOrDefault(s => s.Username == member.Username && s.ReferenceId == reference);
                if (session == null)
                {
                    session = new Session { Username = member.Username, ReferenceId = reference, StartDate = start.Value };
                    foreach (var pair in input)
                    {
                        session.Fields[pair.Key] = Http.S(input, pair.Key);
                    }
                    session.SessionEndAction = Http.S(input, "SessionEndAction");
                    store.Sessions.Add(session);
                }
                return Reply("Success", new { session.ReferenceId });
            }
        }

        static async Task<IResult> Update(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var member = Http.Caller(context);
            if (member == null)
            {
                return Http.Unauthorized();
            }
            var reference = Http.S(input, "ReferenceId");
            lock (store)
            {
                var session = store.Sessions.FirstOrDefault(s => s.Username == member.Username && s.ReferenceId == reference);
                if (session == null || !TimeSpan.TryParse(Http.S(input, "Duration") ?? "", CultureInfo.InvariantCulture, out var duration))
                {
                    return Reply("Failed", "Unknown session or bad Duration.");
                }
                session.Duration = duration.ToString(@"hh\:mm\:ss");
                session.EndDate = Date(Http.S(input, "EndDate")) ?? session.EndDate;
                session.IsSessionDone = Http.S(input, "IsSessionDone") == "1";
                session.SessionEndAction = Http.S(input, "SessionEndAction") ?? session.SessionEndAction;
                foreach (var name in new[] { "MemberLatitude", "MemberLongitude", "DistanceFromFacility" })
                {
                    session.Fields[name] = Http.S(input, name) ?? session.Fields.GetValueOrDefault(name);
                }
                return Reply("Success", session.ReferenceId);
            }
        }
    }
}
