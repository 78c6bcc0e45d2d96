/*
 * Persists preferences and cached server data through Plugin.Settings. Each property reads one
 * key, with a default when nothing is stored, and writes it with AddOrUpdateValue. Nothing is held
 * in this class, so every read goes to the platform store.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;


namespace MistaksInHaramin.Helpers
{
	/// <summary>
	/// This is the Settings static class that can be used in your Core solution or in any
	/// of your client applications. All settings are laid out the same exact way with getters
	/// and setters. 
	/// </summary>
	public static class Settings
	{
	   /// <summary>
	   /// Resolved on each access rather than kept in a field.
	   /// </summary>
	   private static ISettings AppSettings
	    {
	      get{
	        return CrossSettings.Current;
	      }
	    }

		#region Setting Constants

		private const string SettingsKey = "settings_key";
		private static readonly string SettingsDefault = string.Empty;

		#endregion


		public static string GeneralSettings
		{
		  get{
		    return AppSettings.GetValueOrDefault<string>(SettingsKey, SettingsDefault);
		  }
		  set{
		    AppSettings.AddOrUpdateValue<string>(SettingsKey, value);
		  }
		}
		  
		public static bool FirstOpen
		{
            get
            {
                // Reads as true until something stores false.
                return AppSettings.GetValueOrDefault<bool>("first_open", true);
            }
            set
            {
                AppSettings.AddOrUpdateValue<bool>("first_open", value);
            }
		}

        public static bool WorkWithBase64Image
        {
            get
            {
                // Reads as true until it is changed.
                return AppSettings.GetValueOrDefault<bool>("WorkWithBase64Image", true);
            }
            set
            {
                AppSettings.AddOrUpdateValue<bool>("WorkWithBase64Image", value);
            }
        }

        public static bool IsLocationEnabled
        {
            get
            {
                // Reads as false until it is explicitly enabled.
                return AppSettings.GetValueOrDefault<bool>("IsLocationEnabled", false);
            }
            set
            {
                AppSettings.AddOrUpdateValue<bool>("IsLocationEnabled", value);
            }
        }
        public static string Language
        {
            get
            {
                return AppSettings.GetValueOrDefault<string>("Language", "0"); // 0 : ar, 1 : en
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>("Language", value);
            }
        }
        /// <summary>
        /// Holds the semicolon-terminated id list managed by the Favorite class; an empty value
        /// means no favorites.
        /// </summary>
        public static string Favorite
        {
            get
            {
                return AppSettings.GetValueOrDefault<string>("Favorite", "");
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>("Favorite", value);
            }
        }

        /// <summary>
        /// Stored under the key "LastUpdateDate". It holds whole Unix seconds written by
        /// ServerHelper.SetTime, and an empty value makes ServerHelper.InitData do a full download.
        /// </summary>
        public static string LastDate
        {
            get
            {
                return AppSettings.GetValueOrDefault<string>("LastUpdateDate", "");
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>("LastUpdateDate", value);
            }
        }

        /// <summary>
        /// Raw posts JSON, either downloaded or rewritten by ServerHelper.CheckForUpdates; the
        /// empty default parses to null in ServerHelper.LoadOldData.
        /// </summary>
        public static string PostsData
        {
            get
            {
                return AppSettings.GetValueOrDefault<string>("PostsData", "");
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>("PostsData", value);
            }
        }

        /// <summary>
        /// Raw category JSON downloaded by ServerHelper; like PostsData, its empty default leaves
        /// App.Categroies null after parsing.
        /// </summary>
        public static string CategroyData
        {
            get
            {
                return AppSettings.GetValueOrDefault<string>("CategroyData", "");
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>("CategroyData", value);
            }
        }

        /// <summary>
        /// The address of the API server, without a trailing slash.
        /// </summary>
        public static string ServerUrl
        {
            // ServerHelper builds each request URL by appending a path that starts with a slash,
            // so a stored value ending in "/" would produce a double slash.
            get
            {
                return AppSettings.GetValueOrDefault<string>("ServerUrl", "http://api.example");
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>("ServerUrl", value);
            }
        }

    }
}
