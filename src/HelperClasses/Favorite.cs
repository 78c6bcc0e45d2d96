/*
 * Keeps favorite post ids in Settings.Favorite as one string in which each id is followed by a
 * semicolon, e.g. "3;7;", and chooses bookmark icons from that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MistaksInHaramin.Helpers;

namespace MistaksInHaramin.HelperClasses
{
    public static class Favorite
    {
        public static string FAVORITE_FOOTER_ICON_URI = "bookmark_icon_round.png";
        public static string IS_FAVORITE_FOOTER_ICON_URI = "small_icon_bookmark_white.png";

        public static void AddToFavofite(int id)
        {
            // Appends without checking for duplicates, so adding 3 to "3;" gives "3;3;".
            Settings.Favorite = Settings.Favorite + id + ";";
        }

        public static bool InFavorite(int id)
        {
            return Settings.Favorite.Split(';').Contains(id.ToString());
        }

        public static List<int> FavoritList
        {
            get
            {
                // Empty entries, such as the one after the trailing semicolon, are skipped; any
                // non-numeric entry makes Convert.ToInt32 throw.
                return Settings.Favorite.Split(';').Where(x => !string.IsNullOrEmpty(x)).Select(x => Convert.ToInt32(x)).ToList();
            }
        }

        public static void RemoveFromFavorite(int id)
        {
            // Drops every copy of the id and rewrites the string. An empty result is stored as
            // ";", which FavoritList reads as no favorites.
            var newList = FavoritList.Where(x => x != id);
            Settings.Favorite = string.Join(";", newList) + ";";
        }

        public static string GetAutoFavoriteIcon(int postId)
        {
            if (InFavorite(postId))
                return IS_FAVORITE_FOOTER_ICON_URI;

            return FAVORITE_FOOTER_ICON_URI;
        }
        public static string GetUnFavoriteIconUri()
        {
            return FAVORITE_FOOTER_ICON_URI;
        }
        public static string GetIsFavoriteIconUri()
        {
            return IS_FAVORITE_FOOTER_ICON_URI;
        }

    }
}
