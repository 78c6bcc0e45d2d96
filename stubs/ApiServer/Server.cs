// Stand-in for the app's API server (http://api.example), which can't be had here. It serves the
// routes that the app calls, in the JSON shapes of the app's models, and computes every answer
// from the data files (posts.json, taxonomies.json, images/, thumbs/), read again at each request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace ApiServer
{
    public static class Server
    {
        public static async Task Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            var dataFolder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
            Start(prefix, dataFolder);
            Console.WriteLine("serving " + dataFolder + " at " + prefix);
            await Task.Delay(-1);
        }

        /// <summary>
        /// Listens at prefix (ending with a slash) until the listener is stopped.
        /// </summary>
        public static HttpListener Start(string prefix, string dataFolder)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    _ = Task.Run(() => Answer(context, dataFolder));
                }
            });
            return listener;
        }

        static void Answer(HttpListenerContext context, string dataFolder)
        {
            var status = 200;
            string body;
            try
            {
                body = Route(context.Request, dataFolder);
                if (body == null)
                {
                    status = 404;
                    body = "{\"message\":\"not found\"}";
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = new JsonObject { ["message"] = e.Message }.ToJsonString();
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string Route(HttpListenerRequest request, string dataFolder)
        {
            if (request.HttpMethod != "GET")
                return null;

            var posts = Read(dataFolder, "posts.json");
            var live = posts.Where(x => x["deletedAt"] == null).ToList();
            switch (request.Url.AbsolutePath.TrimEnd('/'))
            {
                case "/api/v2/posts":
                    return new JsonObject
                    {
                        ["total"] = live.Count,
                        ["limit"] = 0,
                        ["currentPage"] = 1,
                        ["nextPageUrl"] = null,
                        ["previousPageUrl"] = null,
                        ["lastPageUrl"] = null,
                        ["data"] = Array(live)
                    }.ToJsonString();
                case "/api/v2/taxonomies":
                    return new JsonObject { ["data"] = Array(Read(dataFolder, "taxonomies.json")) }.ToJsonString();
                case "/api/v2/attachments":
                    return new JsonObject { ["data"] = Attachments(live, Read(dataFolder, "taxonomies.json"), dataFolder) }.ToJsonString();
                case "/api/v2/posts/sync":
                    var date = long.Parse(request.QueryString["date"]);
                    return new JsonObject
                    {
                        ["created"] = Array(live.Where(x => Time(x, "createdAt") > date)),
                        ["updated"] = Array(live.Where(x => Time(x, "updatedAt") > date && Time(x, "createdAt") <= date)),
                        ["deleted"] = Array(posts.Where(x => x["deletedAt"] != null && Time(x, "deletedAt") > date))
                    }.ToJsonString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// One entry for each attachment that the posts and taxonomies name, with the base64 of its
        /// image and of its thumbnail, found by the file name at the end of each link.
        /// </summary>
        static JsonArray Attachments(List<JsonNode> posts, List<JsonNode> taxonomies, string dataFolder)
        {
            var attachments = posts.SelectMany(x => x["content"]?["ar"]?["attachments"]?.AsArray() ?? new JsonArray())
                .Concat(taxonomies.SelectMany(x => x["attachments"]?.AsArray() ?? new JsonArray()))
                .GroupBy(x => (string)x["link"]).Select(x => x.First());

            var result = new JsonArray();
            foreach (var attachment in attachments)
            {
                var link = (string)attachment["link"];
                var thumbnailLink = (string)attachment["thumbnailLink"];
                result.Add(new JsonObject
                {
                    ["link"] = link,
                    ["base64"] = Base64(Path.Combine(dataFolder, "images", FileName(link))),
                    ["thumbnailLink"] = thumbnailLink,
                    ["thumbnailBase64"] = thumbnailLink == null ? null : Base64(Path.Combine(dataFolder, "thumbs", FileName(thumbnailLink)))
                });
            }
            return result;
        }

        static List<JsonNode> Read(string dataFolder, string fileName)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, fileName))).AsArray().ToList();
        }

        static JsonArray Array(IEnumerable<JsonNode> nodes)
        {
            return new JsonArray(nodes.Select(x => x.DeepClone()).ToArray());
        }

        static long Time(JsonNode node, string name)
        {
            return node[name] == null ? 0 : (long)node[name];
        }

        static string FileName(string link)
        {
            return link.Substring(link.LastIndexOf('/') + 1);
        }

        static string Base64(string path)
        {
            return File.Exists(path) ? Convert.ToBase64String(File.ReadAllBytes(path)) : null;
        }
    }
}
