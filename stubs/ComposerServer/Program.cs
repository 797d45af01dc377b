// Stand-in for the composer server, which is not part of this repository. It takes the two routes
// that FileService posts a model file to, stores each received file in a folder and prints one
// line a request: the route, the form fields and the stored file's name and size.
// Usage: mono ComposerServer.exe PORT FOLDER (it listens on 127.0.0.1 only).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ComposerServer
{
    public static class Program
    {
        static readonly string[] Routes = { "/api/Project/UploadModel", "/api/Prj/UpdateModel" };

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ComposerServer.exe PORT FOLDER");
                Environment.Exit(2);
            }
            string folder = args[1];
            Directory.CreateDirectory(folder);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                context.Response.StatusCode = Handle(context.Request, folder);
                context.Response.Close();
            }
        }

        static int Handle(HttpListenerRequest request, string folder)
        {
            string route = request.Url.AbsolutePath;
            if (request.HttpMethod != "POST" || !Routes.Contains(route))
            {
                Console.WriteLine(route + " 404");
                return 404;
            }
            string line = route;
            HttpContent file = null;
            if (request.ContentType != null && request.ContentType.StartsWith("multipart/form-data"))
            {
                var body = new StreamContent(request.InputStream);
                body.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
                foreach (HttpContent part in body.ReadAsMultipartAsync().Result.Contents)
                {
                    ContentDispositionHeaderValue disposition = part.Headers.ContentDisposition;
                    if (disposition.FileName != null)
                    {
                        file = part;
                    }
                    else
                    {
                        line += " " + disposition.Name.Trim('"') + "=" + part.ReadAsStringAsync().Result;
                    }
                }
            }
            if (file == null)
            {
                Console.WriteLine(line + " 400: no file");
                return 400;
            }
            string fileName = Path.GetFileName(file.Headers.ContentDisposition.FileName.Trim('"'));
            byte[] bytes = file.ReadAsByteArrayAsync().Result;
            File.WriteAllBytes(Path.Combine(folder, fileName), bytes);
            Console.WriteLine(line + " stored " + fileName + " " + bytes.Length + " bytes");
            return 200;
        }
    }
}
