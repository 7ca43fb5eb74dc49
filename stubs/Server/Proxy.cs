// Stand-in for the back ends' network side: the HTTP proxy on 127.0.0.1 and the certificates it presents, signed by
// the test-only stub CA kept beside this file (ca.crt, ca.key). Never trust that CA outside tests and the start script.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ALNOVEX.Stubs.Server
{
    /// <summary>
    /// Signs, per asked host name, a server certificate with the stub CA; one key serves every host.
    /// </summary>
    sealed class CertificateAuthority
    {
        readonly X509Certificate2 _ca;
        readonly RSA _key = RSA.Create(2048);
        readonly ConcurrentDictionary<string, X509Certificate2> _issued = new ConcurrentDictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);

        public CertificateAuthority(string certificatePath, string keyPath)
        {
            _ca = X509Certificate2.CreateFromPemFile(certificatePath, keyPath);
        }

        public X509Certificate2 For(string host) => _issued.GetOrAdd(string.IsNullOrEmpty(host) ? "localhost" : host, Create);

        X509Certificate2 Create(string host)
        {
            var request = new CertificateRequest("CN=" + host, _key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            if (IPAddress.TryParse(host, out var address))
            {
                names.AddIpAddress(address);
            }
            else
            {
                names.AddDnsName(host);
            }
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, false));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            var serial = RandomNumberGenerator.GetBytes(12);
            serial[0] &= 0x7F;
            var notBefore = DateTimeOffset.UtcNow.AddDays(-1) > _ca.NotBefore ? DateTimeOffset.UtcNow.AddDays(-1) : new DateTimeOffset(_ca.NotBefore);
            var notAfter = DateTimeOffset.UtcNow.AddDays(365) < _ca.NotAfter ? DateTimeOffset.UtcNow.AddDays(365) : new DateTimeOffset(_ca.NotAfter);
            using (var signed = request.Create(_ca, notBefore, notAfter, serial))
            {
                return signed.CopyWithPrivateKey(_key);
            }
        }
    }

    /// <summary>
    /// Answers CONNECT by tunnelling to the TLS listener and passes any other request (absolute-form http://)
    /// to the plain listener; both are this program's Kestrel, which routes by the Host header.
    /// </summary>
    sealed class Proxy
    {
        readonly TcpListener _listener;
        readonly int _httpPort;
        readonly int _httpsPort;
        readonly CancellationTokenSource _stop = new CancellationTokenSource();

        Proxy(int port, int httpPort, int httpsPort)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _httpPort = httpPort;
            _httpsPort = httpsPort;
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public static Proxy Start(int port, int httpPort, int httpsPort)
        {
            var proxy = new Proxy(port, httpPort, httpsPort);
            proxy._listener.Start();
            _ = proxy.AcceptAsync();
            return proxy;
        }

        public void Stop()
        {
            _stop.Cancel();
            _listener.Stop();
        }

        async Task AcceptAsync()
        {
            while (!_stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync(_stop.Token);
                }
                catch (Exception)
                {
                    return;
                }
                _ = ServeAsync(client);
            }
        }

        async Task ServeAsync(TcpClient client)
        {
            using (client)
            using (var upstream = new TcpClient())
            {
                try
                {
                    var stream = client.GetStream();
                    var buffer = new byte[16384];
                    var length = 0;
                    int end;
                    while ((end = HeadEnd(buffer, length)) < 0)
                    {
                        if (length == buffer.Length)
                        {
                            return;
                        }
                        var read = await stream.ReadAsync(buffer, length, buffer.Length - length, _stop.Token);
                        if (read == 0)
                        {
                            return;
                        }
                        length += read;
                    }
                    var requestLine = Encoding.ASCII.GetString(buffer, 0, Array.IndexOf(buffer, (byte)'\r'));
                    if (requestLine.StartsWith("CONNECT ", StringComparison.OrdinalIgnoreCase))
                    {
                        // The host and port named after CONNECT are ignored. A real forward proxy
                        // opens a connection to that target, but here every tunnel goes to the
                        // local TLS listener, which presents a certificate issued for the name the
                        // client asks for in its handshake.
                        await upstream.ConnectAsync(IPAddress.Loopback, _httpsPort);
                        var established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n");
                        await stream.WriteAsync(established, 0, established.Length);
                        await upstream.GetStream().WriteAsync(buffer, end, length - end);
                    }
                    else
                    {
                        // A real proxy would connect to the host in the absolute-form request line
                        // and rewrite that line. Here the buffered head is sent unchanged to the
                        // local plain listener, whatever host it names.
                        await upstream.ConnectAsync(IPAddress.Loopback, _httpPort);
                        await upstream.GetStream().WriteAsync(buffer, 0, length);
                    }
                    var other = upstream.GetStream();
                    await Task.WhenAny(stream.CopyToAsync(other, _stop.Token), other.CopyToAsync(stream, _stop.Token));
                }
                catch (Exception)
                {
                    // A closed or reset connection ends the tunnel.
                }
            }
        }

        /// <summary>Index just after the blank line that ends the request head, or -1.</summary>
        static int HeadEnd(byte[] buffer, int length)
        {
            for (var i = 3; i < length; i++)
            {
                if (buffer[i] == '\n' && buffer[i - 1] == '\r' && buffer[i - 2] == '\n' && buffer[i - 3] == '\r')
                {
                    return i + 1;
                }
            }
            return -1;
        }
    }
}
