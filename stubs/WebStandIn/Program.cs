// Stand-in for the book's web servers (account service /itbook/ and the notebook CDN).
// It is not the real service: purchases exist only when registered in-process via RegisterPurchase.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace WebStandIn
{
    class Program
    {
        static void Main(string[] args) => WebStandInServer.Build(args, null).Run();
    }

    public static class WebStandInServer
    {
        const string Salt = "SALT_PLACEHOLDER";
        static readonly byte[] Key = Encoding.ASCII.GetBytes("AES_KEY_16_BYTES");
        static readonly byte[] IV = Encoding.ASCII.GetBytes("AES_IV_16_BYTES_");
        static readonly object Gate = new object();
        static readonly List<Purchase> Purchases = new List<Purchase>();
        static int nextOrderId = 1;
        static WebApplication running;

        class Purchase
        {
            public int Id; public string CustomerId, Isbn, Book; public long Expiration;
            public List<string> Devices = new List<string>();
        }

        // Starts on a free loopback port; returns the base URL, e.g. "http://127.0.0.1:12345".
        public static string Start(string notebooksFolder = null)
        {
            Stop();
            var app = Build(new string[0], notebooksFolder, quiet: true);
            app.Urls.Clear();
            app.Urls.Add("http://127.0.0.1:0");
            app.StartAsync().GetAwaiter().GetResult();
            running = app;
            return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
        }

        public static void Stop()
        {
            var app = running;
            running = null;
            if (app == null) return;
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        // Registers a paid order for the user (the only way to create one); returns its id_order_detail.
        public static string RegisterPurchase(string user, string isbn, string book, long expirationEpochSeconds, params string[] devices)
        {
            lock (Gate)
            {
                var p = new Purchase { Id = nextOrderId++, CustomerId = CustomerId(user), Isbn = isbn, Book = book, Expiration = expirationEpochSeconds };
                p.Devices.AddRange(devices ?? new string[0]);
                Purchases.Add(p);
                return p.Id.ToString();
            }
        }

        public static IReadOnlyList<string> DevicesOf(string isbn)
        {
            lock (Gate) return Purchases.Where(p => p.Isbn == isbn).SelectMany(p => p.Devices).ToList();
        }

        public static void Reset()
        {
            lock (Gate) { Purchases.Clear(); nextOrderId = 1; }
        }

        public static string Md5Hex(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(s)));

        // Same user always gets the same id (derived from the user string).
        public static string CustomerId(string user) => (BitConverter.ToUInt32(MD5.HashData(Encoding.UTF8.GetBytes(user)), 0) % 900000 + 100000).ToString();

        internal static WebApplication Build(string[] args, string notebooksFolder, bool quiet = false)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            if (quiet) builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            string folder = notebooksFolder ?? Environment.GetEnvironmentVariable("NOTEBOOKS_FOLDER") ?? DefaultNotebooks();

            app.MapGet("/", () => "web stand-in");
            app.MapGet("/preludi/{file}", (string file) =>
            {
                string path = Path.GetFullPath(Path.Combine(folder, file));
                if (Path.GetFileName(file) != file || !File.Exists(path)) return Results.NotFound();
                return Results.File(path, file.EndsWith(".zip") ? "application/zip" : "application/octet-stream");
            });
            app.MapPost("/itbook/", async (HttpRequest req) =>
            {
                var form = req.HasFormContentType ? await req.ReadFormAsync() : null;
                string F(string name) => form == null ? "" : form[name].ToString();
                object answer = Handle(F("function"), F);
                return Results.Bytes(Encrypt(JsonSerializer.Serialize(answer)), "application/octet-stream");
            });
            return app;
        }

        static object Handle(string function, Func<string, string> f)
        {
            var empty = new object[0];
            string token = f("token");
            lock (Gate)
            {
                switch (function)
                {
                    case "getUser":
                        if (f("user") == "" || token != Md5Hex(Salt + f("user") + f("passwd"))) return empty;
                        return new[] { new { id_customer = CustomerId(f("user")) } };
                    case "getBooksBought":
                        if (token != Md5Hex(Salt + f("id_customer"))) return empty;
                        return Purchases.Where(p => p.CustomerId == f("id_customer")).Select(p => new
                        {
                            id_order_detail = p.Id.ToString(), id_product = p.Id.ToString(), isbn = p.Isbn, book = p.Book,
                            expiration = p.Expiration.ToString(), quantity = "1", devices = p.Devices.ToArray()
                        }).ToArray();
                    case "setDevice":
                    case "delDevice":
                        bool set = function == "setDevice";
                        string id = f("id_order_detail"), device = f("device");
                        if (token != Md5Hex(Salt + id + (set ? "" : device))) return empty;
                        foreach (var p in Purchases.Where(p => p.Id.ToString() == id))
                        {
                            if (set && !p.Devices.Contains(device)) p.Devices.Add(device);
                            if (!set) p.Devices.Remove(device);
                        }
                        return empty;
                    default:
                        return empty;
                }
            }
        }

        static byte[] Encrypt(string json)
        {
            using var aes = Aes.Create();
            aes.Key = Key;
            return aes.EncryptCbc(Encoding.ASCII.GetBytes(json), IV, PaddingMode.PKCS7);
        }

        static string DefaultNotebooks()
        {
            string rel = Path.Combine("stubs", "cdn");
            if (Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), rel))) return Path.GetFullPath(rel);
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, rel))) return Path.Combine(dir.FullName, rel);
            return Path.GetFullPath(rel);
        }
    }
}
