// Stand-in for the back ends the app calls: the data they hold (accounts, tokens, sessions, reviews, content),
// loaded from data/*.json; what the endpoints change is kept in a state file when one is given, and loaded from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace ALNOVEX.Stubs.Server
{
    /// <summary>
    /// One account: a member record with its benefit and contracts, or (Registered false) a person who is eligible
    /// but has not registered yet.
    /// </summary>
    public class Member
    {
        public string Username, Password, FirstName, LastName, DateOfBirth, Email, Phone;
        public bool EmailVerified, Registered = true;
        public string MemberId, EligPlanID, GroupNumber, ClientId, EligibilityId, FitnessId;
        public List<string> Contracts = new List<string>();
        public string BenefitAttributeName;
        public bool Connected, HasIncentives, HasRewardTag, AgreementAccepted;
        public int SecurityQuestionId;
        public string SecurityQuestion, SecurityAnswer;
        public bool EnforcePassword, EnforceSecurityQuestion;
        public List<JsonObject> Plans = new List<JsonObject>();
        public List<string> Favorites = new List<string>();
        public int FailedLogins;
        public bool Locked;
        public string PendingEmailCode;
    }

    public class Facility
    {
        public int ClinicId, DocId, Tier;
        public string ClinicName, ClinicParentName, Address, City, State, Zip, Phone, ImageUrl, BannerUrl, Type;
        public double Lat, Long;
        public List<string> Contracts = new List<string>();
    }

    public class Place
    {
        public string PlaceId, Name, Secondary, Country;
        public double Lat, Lng;
        public List<string> Types = new List<string>();
        public string Description => string.IsNullOrEmpty(Secondary) ? Name : Name + ", " + Secondary;
    }

    public class Session
    {
        public string Username, ReferenceId, Duration, SessionEndAction;
        public DateTime StartDate;
        public DateTime? EndDate;
        public bool IsSessionDone;
        [JsonObjectCreationHandling(JsonObjectCreationHandling.Populate)]
        public Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public class Token
    {
        public string Value, Username, Kind;
        public DateTime Expires;
    }

    /// <summary>
    /// Everything the endpoints read and change. All members lock on this object.
    /// </summary>
    public class Store
    {
        /// <summary>Failed sign-ins in a row after which an account is locked.</summary>
        public const int MaxFailedLogins = 5;

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip
        };

        public TimeSpan AccessTokenLifetime = TimeSpan.FromHours(8);
        public TimeSpan BearerTokenLifetime = TimeSpan.FromHours(1);
        public TimeSpan RefreshTokenLifetime = TimeSpan.FromDays(30);

        public List<Member> Members;
        public List<Facility> Facilities;
        public List<Place> Places;
        public JsonObject Content;
        public List<Session> Sessions = new List<Session>();
        public List<JsonObject> Reviews = new List<JsonObject>();
        readonly Dictionary<string, Token> _tokens = new Dictionary<string, Token>();
        string _saved;
        /// <summary>Codes handed out by the eligibility and verification calls, each for one member.</summary>
        public readonly Dictionary<string, Member> RegistrationCodes = new Dictionary<string, Member>();

        /// <summary>
        /// The data of data/*.json, with the accounts, tokens, sessions and reviews of the state file when it exists.
        /// </summary>
        public static Store Load(string dataFolder, string stateFile = null)
        {
            T Read<T>(string name) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataFolder, name)), Json);
            var store = new Store
            {
                Members = Read<List<Member>>("members.json"),
                Facilities = Read<List<Facility>>("facilities.json"),
                Places = Read<List<Place>>("places.json"),
                Content = Read<JsonObject>("content.json")
            };
            // Past sessions are kept as days ago, so the history always has recent entries.
            foreach (var seed in Read<List<JsonObject>>("sessions.json"))
            {
                var facility = store.Facilities.First(f => f.ClinicId == (int)seed["FacilityId"]);
                var start = DateTime.Today.AddDays(-(int)seed["DaysAgo"]).Add(TimeSpan.Parse((string)seed["StartTime"]));
                var duration = TimeSpan.FromMinutes((int)seed["Minutes"]);
                var session = new Session
                {
                    Username = (string)seed["Username"],
                    ReferenceId = Guid.NewGuid().ToString(),
                    StartDate = start,
                    EndDate = start + duration,
                    Duration = duration.ToString(@"hh\:mm\:ss"),
                    IsSessionDone = true,
                    SessionEndAction = "USER_SESSION_ENDED"
                };
                session.Fields["FacilityId"] = facility.ClinicId.ToString();
                session.Fields["FacilityName"] = facility.ClinicName;
                session.Fields["FacilityAddress"] = facility.Address;
                session.Fields["FacilityCity"] = facility.City;
                store.Sessions.Add(session);
            }
            if (File.Exists(stateFile))
            {
                var state = JsonNode.Parse(File.ReadAllText(stateFile));
                store.Members = state["Members"].Deserialize<List<Member>>(Json);
                store.Sessions = state["Sessions"].Deserialize<List<Session>>(Json);
                store.Reviews = state["Reviews"].Deserialize<List<JsonObject>>(Json);
                foreach (var token in state["Tokens"].Deserialize<List<Token>>(Json))
                {
                    store._tokens[token.Value] = token;
                }
            }
            return store;
        }

        /// <summary>Writes the accounts, tokens, sessions and reviews to the state file when they changed.</summary>
        public void Save(string stateFile)
        {
            lock (this)
            {
                var text = JsonSerializer.Serialize(new { Members, Sessions, Reviews, Tokens = _tokens.Values }, Json);
                if (text != _saved)
                {
                    File.WriteAllText(stateFile + ".new", text);
                    File.Move(stateFile + ".new", stateFile, true);
                    _saved = text;
                }
            }
        }

        public static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

        public Member FindByUsername(string username)
        {
            lock (this)
            {
                return Members.FirstOrDefault(m => m.Registered && string.Equals(m.Username, username, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Checks a sign-in: a wrong password counts towards the lock, a right one clears the count. Returns the
        /// status names of the app's LoginStatus (Invalid, UserLocked, EnforcePassword, EnforceSecurityQuestion,
        /// LoggedIn).
        /// </summary>
        public string CheckSignIn(string username, string password, out Member member)
        {
            lock (this)
            {
                member = FindByUsername(username);
                if (member == null)
                {
                    return "Invalid";
                }
                if (member.Locked)
                {
                    return "UserLocked";
                }
                if (member.Password != password)
                {
                    member.FailedLogins++;
                    if (member.FailedLogins >= MaxFailedLogins)
                    {
                        member.Locked = true;
                        return "UserLocked";
                    }
                    return "Invalid";
                }
                member.FailedLogins = 0;
                if (member.EnforcePassword)
                {
                    return "EnforcePassword";
                }
                return member.EnforceSecurityQuestion ? "EnforceSecurityQuestion" : "LoggedIn";
            }
        }

        public Token Issue(Member member, string kind, TimeSpan life)
        {
            var token = new Token { Value = NewSecret(), Username = member.Username, Kind = kind, Expires = DateTime.UtcNow + life };
            lock (this)
            {
                _tokens[token.Value] = token;
            }
            return token;
        }

        /// <summary>
        /// The member a token was issued to, or null when the token is unknown, expired, or not of one of the
        /// given kinds (any kind when none is given).
        /// </summary>
        public Member MemberFor(string token, params string[] kinds)
        {
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            lock (this)
            {
                if (!_tokens.TryGetValue(token, out var t) || t.Expires <= DateTime.UtcNow || (kinds.Length > 0 && !kinds.Contains(t.Kind)))
                {
                    return null;
                }
                return FindByUsername(t.Username);
            }
        }

        public void Revoke(string token)
        {
            lock (this)
            {
                _tokens.Remove(token);
            }
        }

        /// <summary>Password rule of the stand-in: at least 8 characters with a letter and a digit.</summary>
        public static bool IsGoodPassword(string password) =>
            password != null && password.Length >= 8 && password.Any(char.IsLetter) && password.Any(char.IsDigit);

        public string QuestionText(int id) =>
            Content["SecurityQuestions"].AsArray().FirstOrDefault(q => (int)q["Id"] == id)?["SecurityQuestion"]?.ToString();
    }
}
