// Stands in for the server that the add-in synchronises with, which can't be had here: stores the
// body of each PUT under a folder, at the request's path, and answers 200.
using System;
using System.IO;
using System.Net;
using ValuePRO_Office_Plugin_Library.Common;

namespace SyncServer
{
    public static class Server
    {
        /// <summary>Arguments: the prefix to listen on, and the folder to store under.</summary>
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : Settings.ServiceUrl);
            listener.Start();
            Serve(listener, args.Length > 1 ? args[1] : "received");
        }

        public static void Serve(HttpListener listener, string folder)
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                if (context.Request.HttpMethod == "PUT")
                {
                    string path = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (FileStream file = File.Create(path))
                    {
                        context.Request.InputStream.CopyTo(file);
                    }
                    Console.WriteLine($"stored {path}");
                }
                else
                {
                    context.Response.StatusCode = 405;
                }
                context.Response.Close();
            }
        }
    }
}
