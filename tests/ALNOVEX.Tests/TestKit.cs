/*
 * Shared test helpers: a loopback HTTP server that logs every request and replies through a
 * caller's function, a DispatchProxy-based Fake<T> that implements any interface by recording
 * calls and answering them through one callback, and a single Phone reused for the whole run, on
 * which each test installs a fresh Application. The Fake adapts plain answers to each method's
 * return type, so callers can answer Task-returning methods with bare values. The Phone and
 * Application.Current are shared by the whole process, so the assembly attribute runs the tests
 * one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using StandIn.Device;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALNOVEX.Tests
{
    /// <summary>A local HTTP server on a free 127.0.0.1 port; Reply answers each request.</summary>
    public sealed class LocalServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        public LocalServer(Func<Request, (int Status, string Body)> reply)
        {
            // Binding to port 0 lets the OS pick a free port, and the probe is stopped right away
            // so the HttpListener can take that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    // Dispose closes the listener, which makes GetContextAsync throw and ends this
                    // loop.
                    try { context = await _listener.GetContextAsync(); }
                    catch { return; }
                    var request = new Request
                    {
                        Method = context.Request.HttpMethod,
                        Path = context.Request.Url.PathAndQuery,
                        Authorization = context.Request.Headers["Authorization"],
                        Body = new StreamReader(context.Request.InputStream).ReadToEnd()
                    };
                    // Handlers run on a pool thread while tests read Requests, so each request is
                    // added under the list's lock.
                    lock (Requests)
                        Requests.Add(request);
                    var (status, body) = reply(request);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    // A null body from reply is sent as an empty response, and every response is
                    // labelled JSON whatever its content.
                    var bytes = System.Text.Encoding.UTF8.GetBytes(body ?? "");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public string BaseUrl { get; }

        public List<Request> Requests { get; } = new List<Request>();

        public void Dispose() => _listener.Close();

        public class Request
        {
            public string Method, Path, Authorization, Body;
        }
    }

    /// <summary>A fake of any interface: records calls and answers through Answer (name, args).</summary>
    public class Fake<T> : DispatchProxy
    {
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public Func<string, object[], object> Answer { get; set; } = (name, args) => null;

        public T Object => (T)(object)this;

        public static Fake<T> Create(Func<string, object[], object> answer = null)
        {
            // Create<T, Fake<T>> builds a proxy type that implements T (an interface) and derives
            // from Fake<T>, so the cast back gives access to Calls and Answer.
            var fake = (Fake<T>)(object)Create<T, Fake<T>>();
            fake.Answer = answer ?? fake.Answer;
            return fake;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            lock (Calls)
                Calls.Add((method.Name, args));
            // Each call is recorded before it is answered, so Calls also holds calls whose answer
            // throws.
            var result = Answer(method.Name, args);
            var type = method.ReturnType;
            // A Task method given a non-Task answer gets a completed task. A bare value for
            // Task<X> is wrapped with Task.FromResult<X>. A null answer for a value type such as
            // bool becomes its default (false), and void gets null.
            if (type == typeof(Task))
                return result as Task ?? Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>) && !(result is Task))
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, new[] { result });
            return result ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
        }
    }

    /// <summary>The stand-in phone, made once for the test run, with a fresh app per test.</summary>
    public static class TestPhone
    {
        static readonly Lazy<Phone> _phone = new Lazy<Phone>(() => new Phone(Path.Combine(Path.GetTempPath(), "alnovex-tests-device-" + Environment.ProcessId)));

        public static Phone Phone => _phone.Value;

        /// <summary>A new Application with a blank page in front and no alert pending.</summary>
        public static Phone StartApp(IDictionary<string, object> properties = null)
        {
            var phone = Phone;
            // Alerts left open by an earlier test are dismissed by tapping their first choice
            // until none is shown.
            while (phone.Show().Contains("== ALERT"))
                phone.Execute("tap 1");
            phone.Loop.Invoke(() =>
            {
                Application.Current = new Application { MainPage = new ContentPage { Title = "Blank" } };
                foreach (var p in properties ?? new Dictionary<string, object>())
                    Application.Current.Properties[p.Key] = p.Value;
            });
            phone.Loop.WaitIdle(50);
            return phone;
        }
    }
}
