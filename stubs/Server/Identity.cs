// Stand-in for the identity back ends: identity.api.example (connect/token, connect/userinfo) and
// mobileidentity.api.example (sign-in, tokens, enforcement, registration, user/email/password/security questions).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ALNOVEX.Stubs.Server
{
    static class Identity
    {
        public static void Map(WebApplication app)
        {
            var identity = Http.Host(app, "identity.api.example");
            identity.MapPost("/connect/token", ConnectToken);
            identity.MapGet("/connect/userinfo", (HttpContext context) =>
            {
                var m = Http.Caller(context);
                return m == null ? Results.Json(new { error = "invalid_token" }, statusCode: 401) : Results.Json(new
                {
                    sub = m.MemberId,
                    name = m.FirstName + " " + m.LastName,
                    given_name = m.FirstName,
                    family_name = m.LastName,
                    preferred_username = m.Username,
                    email = m.Email,
                    email_verified = m.EmailVerified,
                    member_id = m.MemberId
                });
            });

            var mobile = Http.Host(app, "mobileidentity.api.example");
            mobile.MapGet("/health", () => Results.Json(new { Status = "Healthy" }));
            mobile.MapPost("/login", Login);
            mobile.MapPost("/authenticate", ProviderAuthenticate);
            mobile.MapGet("/tokens", Tokens);
            mobile.MapPost("/EnforcePassword", EnforcePassword);
            mobile.MapPost("/EnforceSecurityQuestion", EnforceSecurityQuestion);
            mobile.MapGet("/securityQuestions", (Store store) => Results.Json(new { SecurityQuestions = store.Content["SecurityQuestions"] }));
            mobile.MapPost("/changepassword", ChangePassword);
            mobile.MapGet("/memberSecurityQuestions", (HttpContext c) => WithCaller(c, (m, s) => Results.Json(new
            {
                Id = m.SecurityQuestionId,
                Question = m.SecurityQuestion,
                Answer = m.SecurityAnswer,
                SecurityQuestions = s.Content["SecurityQuestions"]
            })));
            mobile.MapPost("/memberSecurityQuestions", async (HttpContext c, Store store) =>
            {
                var q = Http.O(await Http.Input(c.Request), "MemberSecurityQuestion");
                int.TryParse(Http.S(q, "QuestionId"), out var id);
                return WithCaller(c, (m, s) => Results.Json(new
                {
                    Status = SetQuestion(m, s, id, Http.S(q, "Question"), Http.S(q, "Answer"), Http.S(q, "Password")),
                    Message = ""
                }));
            });
            mobile.MapGet("/v2/memberSecurityQuestions", (HttpContext c) => WithCaller(c, (m, s) => Results.Json(new
            {
                Status = string.IsNullOrEmpty(m.SecurityQuestion) ? "NoQuestionAssigned" : "QuestionAssigned",
                Question = m.SecurityQuestion,
                Answer = m.SecurityAnswer,
                SecurityQuestions = s.Content["SecurityQuestions"].AsArray().Select(x => x["SecurityQuestion"].ToString()).ToList()
            })));
            mobile.MapPost("/v2/memberSecurityQuestions", async (HttpContext c, Store store) =>
            {
                var q = await Http.Input(c.Request);
                return WithCaller(c, (m, s) => Results.Json(new
                {
                    Status = SetQuestion(m, s, 0, Http.S(q, "Question"), Http.S(q, "Answer"), Http.S(q, "Password")),
                    Message = ""
                }));
            });
            mobile.MapGet("/userEmail", (HttpContext c) => WithCaller(c, (m, s) => Results.Json(new
            {
                UserEmail = new { m.Email, Verified = m.EmailVerified, Enabled = true }
            })));
            mobile.MapGet("/userEmail/status", (HttpContext c) => WithCaller(c, (m, s) => Results.Json(new
            {
                m.Email,
                Verified = m.EmailVerified,
                Enabled = true
            })));
            mobile.MapPost("/userEmail", UpdateEmail);
            mobile.MapPost("/userEmail/Resend", (HttpContext c) => WithCaller(c, (m, s) =>
            {
                lock (s)
                {
                    m.PendingEmailCode = m.PendingEmailCode ?? Store.NewSecret();
                }
                // The verification link goes to the console instead of to the member's mailbox.
                Console.WriteLine($"Email verification for {m.Username}: https://mobileidentity.api.example/userEmail/verify?code={m.PendingEmailCode}");
                return Results.Json(new { });
            }));
            mobile.MapGet("/userEmail/verify", (string code, Store store) =>
            {
                lock (store)
                {
                    var m = store.Members.FirstOrDefault(x => code != null && x.PendingEmailCode == code);
                    if (m == null)
                    {
                        return Results.Content("<html><body><h1>This verification link is not valid.</h1></body></html>", "text/html", null, 404);
                    }
                    m.EmailVerified = true;
                    m.PendingEmailCode = null;
                    return Results.Content($"<html><body><h1>{m.Email} is verified.</h1></body></html>", "text/html");
                }
            });
            mobile.MapPost("/registrationEligibility", RegistrationEligibility);
            mobile.MapPost("/userVerification", UserVerification);
            mobile.MapPost("/userRegistration", (HttpContext c, Store s) => Register(c, s, "UserRegistration", "Token"));
            mobile.MapPost("/registration", (HttpContext c, Store s) => Register(c, s, "Registration", "UserCredentialCode"));
            mobile.MapPost("/usernameValidation", async (HttpContext c, Store store) =>
            {
                var name = Http.S(Http.O(await Http.Input(c.Request), "Username"), "Value");
                if (string.IsNullOrWhiteSpace(name) || name.Length < 4 || name.Any(char.IsWhiteSpace))
                {
                    return Http.Error(200, "InvalidUsername", "Usernames have at least 4 characters and no spaces.");
                }
                return store.FindByUsername(name) != null ? Http.Error(200, "UsernameTaken", "This username is taken.") : Results.Json(new { });
            });
        }

        static IResult WithCaller(HttpContext context, Func<Member, Store, IResult> action)
        {
            var member = Http.Caller(context);
            return member == null ? Http.Unauthorized() : action(member, context.RequestServices.GetRequiredService<Store>());
        }

        /// <summary>A new access token and refresh token for a signed-in member.</summary>
        static (Token access, Token refresh, int seconds) SignIn(Store store, Member member) =>
            (store.Issue(member, "access", store.AccessTokenLifetime), store.Issue(member, "refresh", store.RefreshTokenLifetime),
             (int)store.AccessTokenLifetime.TotalSeconds);

        /// <summary>The reply of /login, /EnforcePassword and /EnforceSecurityQuestion.</summary>
        static IResult LoginReply(Store store, string status, Member member)
        {
            if (status == "EnforcePassword" || status == "EnforceSecurityQuestion")
            {
                return Results.Json(new { Status = status, Token = store.Issue(member, "enforce", TimeSpan.FromMinutes(15)).Value });
            }
            if (status != "LoggedIn")
            {
                return Results.Json(new { Status = status });
            }
            var (access, refresh, seconds) = SignIn(store, member);
            return Results.Json(new
            {
                Status = status,
                AcccessToken = access.Value,
                ExpiresIn = seconds,
                TokenType = "Bearer",
                UtcExpirationDate = access.Expires,
                RefreshToken = refresh.Value,
                AccountInfo = new { firstName = member.FirstName, lastName = member.LastName }
            });
        }

        static async Task<IResult> Login(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var status = store.CheckSignIn(Http.S(input, "Username"), Http.S(input, "Password"), out var member);
            return LoginReply(store, status, member);
        }

        /// <summary>The identity provider sign-in (snake_case reply; errors FailToGetToken and LockedOutUser).</summary>
        static async Task<IResult> ProviderAuthenticate(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var status = store.CheckSignIn(Http.S(input, "Username"), Http.S(input, "Password"), out var member);
            if (status == "UserLocked")
            {
                return Http.Error(401, "LockedOutUser", "The account is locked.");
            }
            if (status == "Invalid")
            {
                return Http.Error(401, "FailToGetToken", "Invalid username or password.");
            }
            var (access, refresh, seconds) = SignIn(store, member);
            return Results.Json(new
            {
                accountInfo = new { firstName = member.FirstName, lastName = member.LastName },
                access_token = access.Value,
                token_type = "Bearer",
                expires_in = seconds.ToString(CultureInfo.InvariantCulture),
                refresh_token = refresh.Value,
                expiration_date = access.Expires
            });
        }

        /// <summary>Refresh: the old refresh token is spent and a new pair is issued.</summary>
        static IResult Tokens(string refreshToken, Store store)
        {
            var member = store.MemberFor(refreshToken, "refresh");
            if (member == null)
            {
                return Http.Error(401, "InvalidRefreshToken", "The refresh token is unknown or expired.");
            }
            store.Revoke(refreshToken);
            var (access, refresh, seconds) = SignIn(store, member);
            // IdToken is only a fresh Store.NewSecret value, not the signed JWT that OpenID
            // Connect defines for ID tokens.
            return Results.Json(new
            {
                AccessToken = access.Value,
                IdToken = Store.NewSecret(),
                ExpiresIn = seconds,
                TokenType = "Bearer",
                UtcExpirationDate = access.Expires,
                RefreshToken = refresh.Value
            });
        }

        static async Task<IResult> ConnectToken(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            Member member;
            switch (Http.S(input, "grant_type"))
            {
                case "password":
                    var status = store.CheckSignIn(Http.S(input, "username"), Http.S(input, "password"), out member);
                    if (status == "Invalid" || status == "UserLocked")
                    {
                        return Results.Json(new { error = "invalid_grant", error_description = status == "UserLocked" ? "The account is locked." : "Invalid username or password." }, statusCode: 400);
                    }
                    break;
                case "refresh_token":
                    member = store.MemberFor(Http.S(input, "refresh_token"), "refresh");
                    if (member == null)
                    {
                        return Results.Json(new { error = "invalid_grant", error_description = "The refresh token is unknown or expired." }, statusCode: 400);
                    }
                    store.Revoke(Http.S(input, "refresh_token"));
                    break;
                default:
                    return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
            }
            var (access, refresh, seconds) = SignIn(store, member);
            return Results.Json(new
            {
                access_token = access.Value,
                token_type = "Bearer",
                expires_in = seconds,
                refresh_token = refresh.Value,
                scope = Http.S(input, "scope") ?? "openid"
            });
        }

        static async Task<IResult> EnforcePassword(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var token = Http.S(input, "Token");
            var member = store.MemberFor(token, "enforce");
            if (member == null)
            {
                return Results.Json(new { Status = "NotAuthorized" });
            }
            var newPassword = Http.S(input, "NewPassword");
            lock (store)
            {
                if (member.Password != Http.S(input, "CurrentPassword"))
                {
                    return Results.Json(new { Status = "InvalidCurrentPassword" });
                }
                if (!Store.IsGoodPassword(newPassword) || newPassword == member.Password)
                {
                    return Results.Json(new { Status = "InvalidNewPassword" });
                }
                if (newPassword != Http.S(input, "ConfirmPassword"))
                {
                    return Results.Json(new { Status = "InvalidConfirmPassword" });
                }
                member.Password = newPassword;
                member.EnforcePassword = false;
            }
            store.Revoke(token);
            return LoginReply(store, member.EnforceSecurityQuestion ? "EnforceSecurityQuestion" : "LoggedIn", member);
        }

        static async Task<IResult> EnforceSecurityQuestion(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var token = Http.S(input, "Token");
            var member = store.MemberFor(token, "enforce");
            if (member == null || member.EnforcePassword)
            {
                return Results.Json(new { Status = "NotAuthorized" });
            }
            var question = Http.S(input, "SecurityQuestion");
            var answer = Http.S(input, "SecurityAnswer");
            if (question == null)
            {
                return Results.Json(new { Status = "InvalidQuestion" });
            }
            if (answer == null || answer.Trim().Length < 3)
            {
                return Results.Json(new { Status = "InvalidAnswer" });
            }
            lock (store)
            {
                member.SecurityQuestion = question;
                member.SecurityAnswer = answer.Trim();
                member.EnforceSecurityQuestion = false;
            }
            store.Revoke(token);
            return LoginReply(store, "LoggedIn", member);
        }

        static async Task<IResult> ChangePassword(HttpContext context, Store store)
        {
            var input = await Http.Input(context.Request);
            var member = Http.Caller(context);
            if (member == null)
            {
                return Http.Unauthorized();
            }
            var newPassword = Http.S(input, "newPassword");
            lock (store)
            {
                if (member.Password != Http.S(input, "currentPassword"))
                {
                    return Results.Json(new { status = "InvalidCurrentPassword", message = "The current password is not correct." });
                }
                if (!Store.IsGoodPassword(newPassword) || newPassword == member.Password)
                {
                    return Results.Json(new { status = "InvalidNewPassword", message = "Use at least 8 characters with a letter and a digit." });
                }
                if (newPassword != Http.S(input, "confirmPassword"))
                {
                    return Results.Json(new { status = "InvalidConfirmPassword", message = "The passwords do not match." });
                }
                member.Password = newPassword;
            }
            return Results.Json(new { status = "Changed", message = "Your password was changed." });
        }

        /// <summary>Sets a member's security question; the status names are the app's SecurityQuestionStatus.</summary>
        static string SetQuestion(Member member, Store store, int questionId, string question, string answer, string password)
        {
            lock (store)
            {
                if (member.Password != password)
                {
                    return "InvalidPassword";
                }
                question = question ?? store.QuestionText(questionId);
                if (question == null || answer == null || answer.Trim().Length < 3)
                {
                    return "InvalidAnswer";
                }
                member.SecurityQuestionId = questionId;
                member.SecurityQuestion = question;
                member.SecurityAnswer = answer.Trim();
                return "Changed";
            }
        }

        static async Task<IResult> UpdateEmail(HttpContext context, Store store)
        {
            var email = Http.O(await Http.Input(context.Request), "UserEmail");
            var member = Http.Caller(context);
            if (member == null)
            {
                return Results.Json(new { UserEmail = new { Status = "NotAuthorized", Message = "Please sign in again." } }, statusCode: 401);
            }
            var newEmail = Http.S(email, "NewEmail") ?? Http.S(email, "Email");
            lock (store)
            {
                if (member.Password != Http.S(email, "Password"))
                {
                    return Results.Json(new { UserEmail = new { Status = "InvalidPassword", Message = "The password is not correct." } });
                }
                if (newEmail == null || !newEmail.Contains('@') || newEmail.StartsWith("@") || newEmail.EndsWith("@"))
                {
                    return Results.Json(new { UserEmail = new { Status = "InvalidEmail", Message = "Enter a valid email address." } });
                }
                member.Email = newEmail;
                member.EmailVerified = false;
                member.PendingEmailCode = Store.NewSecret();
            }
            // As with Resend, the link is only written to the console, although the reply tells
            // the member to check the inbox.
            Console.WriteLine($"Email verification for {member.Username}: https://mobileidentity.api.example/userEmail/verify?code={member.PendingEmailCode}");
            return Results.Json(new { UserEmail = new { Status = "Changed", Message = "Check your inbox to verify the new address." } });
        }

        static bool SameDay(string a, string b) =>
            DateTime.TryParse(a, CultureInfo.InvariantCulture, DateTimeStyles.None, out var x) &&
            DateTime.TryParse(b, CultureInfo.InvariantCulture, DateTimeStyles.None, out var y) && x.Date == y.Date;

        static bool SameName(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>First step of registration: a person on the eligibility list gets a credential code.</summary>
        static async Task<IResult> RegistrationEligibility(HttpContext context, Store store)
        {
            var person = Http.O(await Http.Input(context.Request), "RegistrationEligibility");
            lock (store)
            {
                var match = store.Members.FirstOrDefault(m => SameName(m.FirstName, Http.S(person, "FirstName")) &&
                    SameName(m.LastName, Http.S(person, "LastName")) && SameDay(m.DateOfBirth, Http.S(person, "DateOfBirth")));
                if (match == null)
                {
                    return Http.Error(404, "NotEligible", "No eligible member matches these details.");
                }
                if (match.Registered)
                {
                    return Http.Error(409, "AlreadyRegistered", "This member is already registered.");
                }
                var code = Store.NewSecret();
                store.RegistrationCodes[code] = match;
                return Results.Json(new { RegistrationEligibility = new { Id = store.Members.IndexOf(match) + 1, UserCredentialCode = code, match.ClientId } });
            }
        }

        /// <summary>Registration by eligibility or fitness id: a verified person gets a registration token.</summary>
        static async Task<IResult> UserVerification(HttpContext context, Store store)
        {
            var person = Http.O(await Http.Input(context.Request), "UserVerification");
            lock (store)
            {
                var match = store.Members.FirstOrDefault(m => SameName(m.FirstName, Http.S(person, "FirstName")) &&
                    SameName(m.LastName, Http.S(person, "LastName")) &&
                    (SameDay(m.DateOfBirth, Http.S(person, "DateOfBirth")) || SameName(m.EligibilityId, Http.S(person, "EligibilityId") ?? "-") ||
                     SameName(m.FitnessId, Http.S(person, "FitnessId") ?? "-")));
                if (match == null)
                {
                    return Http.Error(404, "NotEligible", "No eligible member matches these details.");
                }
                if (match.Registered)
                {
                    return Http.Error(409, "AlreadyRegistered", "This member is already registered.");
                }
                var token = Store.NewSecret();
                store.RegistrationCodes[token] = match;
                return Results.Json(new { UserVerification = new { Id = store.Members.IndexOf(match) + 1, Token = token, Status = "Verified", match.ClientId } });
            }
        }

        /// <summary>Creates the account of the person the code or token was issued for.</summary>
        static async Task<IResult> Register(HttpContext context, Store store, string wrapper, string codeName)
        {
            var form = Http.O(await Http.Input(context.Request), wrapper);
            var username = Http.S(form, "Username");
            var password = Http.S(form, "Password");
            var email = Http.S(form, "Email");
            lock (store)
            {
                var code = Http.S(form, codeName) ?? "";
                if (!store.RegistrationCodes.TryGetValue(code, out var member) || member.Registered)
                {
                    return Http.Error(400, "InvalidRegistrationCode", "Start the registration again.");
                }
                if (username == null || username.Length < 4 || username.Any(char.IsWhiteSpace))
                {
                    return Http.Error(400, "InvalidUsername", "Usernames have at least 4 characters and no spaces.");
                }
                if (store.FindByUsername(username) != null)
                {
                    return Http.Error(409, "UsernameTaken", "This username is taken.");
                }
                if (!Store.IsGoodPassword(password))
                {
                    return Http.Error(400, "InvalidPassword", "Use at least 8 characters with a letter and a digit.");
                }
                if (password != Http.S(form, "ConfirmPassword"))
                {
                    return Http.Error(400, "InvalidConfirmPassword", "The passwords do not match.");
                }
                if (email == null || !email.Contains('@'))
                {
                    return Http.Error(400, "InvalidEmail", "Enter a valid email address.");
                }
                member.Username = username;
                member.Password = password;
                member.Email = email;
                member.EmailVerified = false;
                member.Phone = Http.S(form, "Phone") ?? member.Phone;
                member.SecurityQuestion = Http.S(form, "SecurityQuestion");
                member.SecurityAnswer = Http.S(form, "SecurityAnswer");
                member.Registered = true;
                store.RegistrationCodes.Remove(code);
                return Results.Json(new { Status = "Registered", member.Username, member.MemberId });
            }
        }
    }
}
