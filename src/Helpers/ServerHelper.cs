/*
 * Keeps the app's posts and categories in step with the server and loads them into the static App
 * fields. InitData chooses one of three paths: a full first download, an incremental sync keyed by
 * the time of the last good sync, or offline use of the JSON cached in Settings. Downloads first
 * write raw JSON into Settings, and LoadOldData then parses it into App.Data, App.Categroies,
 * App.Makka and App.Madina, so every path ends by calling LoadOldData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Models;
using Newtonsoft.Json;
using Plugin.Settings;
using MistaksInHaramin.Resx;
using Xamarin.Forms;

namespace MistaksInHaramin.Helpers
{
    public static class ServerHelper
    {
        private static readonly ISaveAndLoad fileService = DependencyService.Get<ISaveAndLoad>();

        public static async Task InitData()
        {
            if (DependencyService.Get<INetworkConnection>().IsConnected)
            {
                // An empty LastDate means no full download has finished yet, so each connected
                // start repeats the full download until both parts arrive.
                if (string.IsNullOrEmpty(Settings.LastDate)) // first open 
                {
                    await LoadNewData();
                }
                else
                {
                    await CheckForUpdates();
                }
            }
            else
            {
                await Task.Delay(150);
                await LoadOldData(); // server error or not have internet first open app
            }

        }
        /// <summary>
        /// Stores the response as posts JSON when isData is true, otherwise as category JSON. Any
        /// failure, such as a timeout, is swallowed and leaves the previously stored JSON
        /// unchanged.
        /// </summary>
        private static async Task LoadRemoteDataToLocalDataBase(string url, bool isData, TimeSpan timeSpan)
        {
            try
            {
                var client = new HttpClient
                {
                    Timeout = timeSpan,
                    MaxResponseContentBufferSize = int.MaxValue
                };
                var result = await client.GetStringAsync(url);
                if (isData)
                    Settings.PostsData = result;
                else
                    Settings.CategroyData = result;
                client.Dispose();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Works like the overload above but can be cancelled and has a fixed 60-minute timeout.
        /// GetAsync does not throw on an error status, so whatever body the server returns is
        /// stored.
        /// </summary>
        private static async Task LoadRemoteDataToLocalDataBase(string url, bool isData, System.Threading.CancellationToken cts)
        {
            try
            {
                var client = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(60),
                    MaxResponseContentBufferSize = int.MaxValue
                };
                var result = await client.GetAsync(url, cts);
                if (isData)
                    Settings.PostsData = await result.Content.ReadAsStringAsync();
                else
                    Settings.CategroyData = await result.Content.ReadAsStringAsync();
                client.Dispose();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the current time as whole Unix seconds; for example, 90.7 seconds after the epoch
        /// becomes "90". CheckForUpdates sends this value as the sync date.
        /// </summary>
        private static void SetTime()
        {
            DateTime origin = new DateTime(1970, 1, 1);
            TimeSpan span = DateTime.Now.ToUniversalTime() - origin;
            var time = (int)span.TotalSeconds;
            Settings.LastDate = time.ToString();
        }

        public static async Task LoadNewData()
        {
            // The two downloads run one after the other and both finish before LoadOldData parses
            // what they stored.
            await DBManager.InitPostsResources();
            await LoadRemoteDataToLocalDataBase(Settings.ServerUrl + "/api/v2/posts?relations=1&limit=0", true, TimeSpan.FromMinutes(60));
            await LoadRemoteDataToLocalDataBase(Settings.ServerUrl + "/api/v2/taxonomies?attachmentsList=1&limit=0&relations=1", false, TimeSpan.FromMinutes(60));
            await LoadOldData();
            // Only a download that brought both posts and categories counts as the first sync;
            // otherwise the next start downloads everything again.
            if (App.Data != null && App.Categroies != null)
                SetTime();
        }

        public static async Task CheckForUpdates()
        {
            // The cached posts are parsed first so that the changes below apply to the stored
            // list.
            await LoadOldData();
            string lastDate = Settings.LastDate;
            string updateUrl = string.Format("{0}/api/v2/posts/sync?date={1}", Settings.ServerUrl, lastDate);
            var isUpdated = false;


            try
            {
                HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20), MaxResponseContentBufferSize = int.MaxValue };

                var result = await client.GetStringAsync(updateUrl);
                var data = JsonConvert.DeserializeObject<Changes>(result);
                // Created posts are appended. Updated posts are swapped in by Id: the old copy is
                // removed and the new one is added at the end. Deleted posts are removed by Id. An
                // Id that is not found gives null from Find, and removing null leaves the list
                // unchanged.
                if (data.Created.Count > 0)
                {
                    foreach (var post in data.Created)
                    {
                        App.Data.Data.Add(post);
                    }
                    isUpdated = true;
                }

                if (data.Updated.Count > 0)
                {
                    foreach (var updatedPost in data.Updated)
                    {
                        var oldPost = App.Data.Data.Find(x => x.Id.Equals(updatedPost.Id));
                        App.Data.Data.Remove(oldPost);
                        App.Data.Data.Add(updatedPost);
                    }
                    isUpdated = true;
                }
                if (data.Deleted.Count > 0)
                {
                    foreach (var deletedPost in data.Deleted)
                    {
                        var oldPost = App.Data.Data.Find(x => x.Id.Equals(deletedPost.Id));
                        App.Data.Data.Remove(oldPost);
                    }
                    isUpdated = true;

                }
                // The merged list is written back to PostsData only when something changed, so the
                // cache matches App.Data.
                if (isUpdated)
                {
                    Settings.PostsData = JsonConvert.SerializeObject(App.Data);
                    await DBManager.InitPostsResources();
                }

                // Category data is always downloaded in full. SetTime still runs if this download
                // fails, since that method swallows its own errors.
                await LoadRemoteDataToLocalDataBase(Settings.ServerUrl + "/api/v2/taxonomies?attachmentsList=1&limit=0&relations=1", false, TimeSpan.FromSeconds(20));
                await LoadOldData();
                SetTime();
            }
            catch (Exception)
            {
                // Any failure of the sync request or its parsing leaves LastDate as it was, so the
                // next sync asks for changes since the same point.
                await LoadOldData();
            }
        }

        public static async Task LoadOldData()
        {
            App.Categroies = JsonConvert.DeserializeObject<MainCategories>(Settings.CategroyData);
            App.Data = JsonConvert.DeserializeObject<JsonDataFromApi>(Settings.PostsData);

            // Nothing is stored before the first download, so the data and the areas stay null.
            var area = App.Categroies?.CategoryList.Where(x => x.Type == TaxonomyTypeKey.Area);
            // Makka is the area whose Arabic title equals AppResources.Makkah; Madina is the first
            // area with any other title.
            App.Makka = area?.FirstOrDefault(x => x.Contents.ar.Title == AppResources.Makkah);
            App.Madina = area?.FirstOrDefault(x => x.Contents.ar.Title != AppResources.Makkah);
        }


    }
}
