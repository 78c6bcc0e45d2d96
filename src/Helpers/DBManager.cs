/*
 * Keeps full-size and thumbnail pictures as base64 text in two SQLite stores, named by
 * ImageFileName and ThumFileName and opened through the platform ISQLite service.
 * InitPostsResources downloads every attachment from the server and refills both stores; the Add
 * methods insert rows, and the Get methods look a picture up by its link. Each access first
 * creates the table if it is missing, so a fresh database file works. The thumbnail connection is
 * cached in ThumpTabel, while the image store is asked for a connection on every call.
 */
using Newtonsoft.Json.Linq;
using MistaksInHaramin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using MistaksInHaramin.Models;
using SQLite;

namespace MistaksInHaramin.Helpers
{
    public static class DBManager
    {
        public const string ImageFileName = "Images";
        public const string ThumFileName = "Thums";

        public static void AddImage(ImageEntity image)
        {
           var imagesTabel = DependencyService.Get<ISQLite>().GetConnection(ImageFileName);
                // Creating the table if it is missing lets the insert succeed on a fresh database.
                imagesTabel.CreateTable<ImageEntity>();
                imagesTabel.Insert(image);
        }

        public static void AddImages(List<ImageEntity> images)
        {
            var imagesTabel = DependencyService.Get<ISQLite>().GetConnection(ImageFileName);
               
                imagesTabel.CreateTable<ImageEntity>();
                 imagesTabel.InsertAll(images);
        }

        public static void AddThumb(ThumbEntity image)
        {
            var thumpTabel = DependencyService.Get<ISQLite>().GetConnection(ThumFileName);
            
                thumpTabel.CreateTable<ThumbEntity>();
                 thumpTabel.Insert(image);
        }

        public static void AddThumbs(List<ThumbEntity> images)
        {
            var thumpTabel = DependencyService.Get<ISQLite>().GetConnection(ThumFileName);
            
                thumpTabel.CreateTable<ThumbEntity>();
                 thumpTabel.InsertAll(images);
        }

        public static string GetImageBase64(string imageFileName)
        {
            var imagesTabel = DependencyService.Get<ISQLite>().GetConnection(ImageFileName); 
               
                imagesTabel.CreateTable<ImageEntity>();
                // Returns null when no row has that link, through FirstOrDefault and ?.; with
                // duplicate links, the first row returned wins.
                return imagesTabel.Table<ImageEntity>().FirstOrDefault(x=>x.ImageLink== imageFileName)?.ImageBase64;
        }

        private static SQLiteConnection thumpTabel = null;
        /// <summary>
        /// Opened lazily on first use and kept for the rest of the process;
        /// CashImageHelper.InitThumbsDictionary reads the thumbnail rows through it.
        /// </summary>
        public static SQLiteConnection ThumpTabel
        {
            get
            {
                if (thumpTabel == null)
                {
                     thumpTabel = DependencyService.Get<ISQLite>().GetConnection(ThumFileName);
        
                    thumpTabel.CreateTable<ThumbEntity>();
                }

                return thumpTabel;
            }
        }

        public static string GetThumbBase64(string imageFileName)
        {
                return ThumpTabel.Table<ThumbEntity>().FirstOrDefault(x=>x.ImageLink==imageFileName)?.ImageThumbBase64;
        }

        /// <summary>
        /// Both tables are emptied only after the download has succeeded and parsed, so if the
        /// request or parsing fails, it throws and the cached pictures stay.
        /// </summary>
        public static async Task InitPostsResources()
        {
            // Any status other than 200 OK becomes an HttpRequestException that carries the
            // response body text.
            var httpResult = await HttpHelper.CallServiceAsync(Settings.ServerUrl + "/api/v2/attachments?base64=1&limit=0",HttpMethod.Get);
            if (httpResult.StatusCode != System.Net.HttpStatusCode.OK)
                throw new HttpRequestException(httpResult.ResponseAsString);

            var json_data = JObject.Parse(httpResult.ResponseAsString);

            var imagesTabel = DependencyService.Get<ISQLite>().GetConnection(ImageFileName);
                imagesTabel.CreateTable<ImageEntity>();
                imagesTabel.Table<ImageEntity>().Delete(x => true);


            var thumbTabel = DependencyService.Get<ISQLite>().GetConnection(ThumFileName);
                thumbTabel.CreateTable<ThumbEntity>();
                thumbTabel.Table<ThumbEntity>().Delete(x => true);

            // Each element of data yields one row in each table, even when its thumbnail fields
            // are missing. Such thumbnail rows have a null link, and InitThumbsDictionary skips
            // them.
            foreach (var item in json_data["data"])
            {
                var imageEntity = new ImageEntity()
                {
                    ImageLink = item.Value<string>("link"),
                    ImageBase64 = item.Value<string>("base64"),
                };

                // The thumbnail is stored under its own link, which is the ThumbnailLink that
                // later lookups use.
                var thumbEntity = new ThumbEntity()
                {
                    ImageLink = item.Value<string>("thumbnailLink"),
                    ImageThumbBase64 = item.Value<string>("thumbnailBase64"),
                };

                // ThumbsDictionary is not rebuilt here, so InitThumbsDictionary has to run
                // afterwards for thumb lookups to see the new data.
                imagesTabel.Insert(imageEntity);
                thumbTabel.Insert(thumbEntity);
            }
        }
    }
}
