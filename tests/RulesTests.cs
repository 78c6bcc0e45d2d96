/*
 * Checks the helpers the pages build on: the description mark-up parser, HTML stripping and
 * cutting, favorites kept in settings, the language switch, matching categories to areas, and
 * reading posts and categories from JSON. Most tests call static helpers directly. The category
 * test starts the app through the host, and the language test restores Arabic in a finally block.
 */
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Models;
using MistaksInHaramin.Resx;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void DescriptionMarksBecomeFormattedSpans()
        {
            // Text inside a mark becomes its own formatted span: #@ @# red and bold, #+ +# blue
            // and italic, #- -# gray. Text between marks becomes plain spans.
            var label = DescriptionParser.CreateLabel("<p>قبل #@آية كريمة@# وسط #+حديث شريف+# ثم #-قول-# بعد</p>");

            var spans = label.FormattedText.Spans;
            // Traced through the parser, the paragraph tags are dropped and plain text keeps one
            // trailing space. Red and blue spans gain one leading and two trailing spaces. The
            // gray span is wrapped in double quotes, with a space before the closing quote.
            Assert.Equal(new[] { "قبل ", " آية كريمة  ", "وسط ", " حديث شريف  ", "ثم ", "\"قول \"", "بعد " }, spans.Select(x => x.Text));
            Assert.Equal(Color.Red, spans[1].ForegroundColor);
            Assert.Equal(FontAttributes.Bold, spans[1].FontAttributes);
            Assert.Equal(Color.Blue, spans[3].ForegroundColor);
            Assert.Equal(FontAttributes.Italic, spans[3].FontAttributes);
            Assert.Equal(Color.Gray, spans[5].ForegroundColor);
        }

        [Fact]
        public void AnUnclosedMarkKeepsItsFormatToTheEnd()
        {
            // Without a closing mark the parser still yields two spans, and the second stays red
            // to the end of the text.
            var spans = DescriptionParser.CreateLabel("نص #@ بلا نهاية").FormattedText.Spans;

            Assert.Equal(2, spans.Count);
            Assert.Equal(Color.Red, spans[1].ForegroundColor);
        }

        [Fact]
        public void RemoveHtmlDropsTagsAndEntities()
        {
            // Tags vanish, the non-breaking space entity and the encoded quote both become spaces,
            // and the outer spaces are trimmed.
            Assert.Equal("أ ب ج", DescriptionParser.RemoveHtml(" <p>أ&nbsp;ب <b>ج</b></p> "));
            Assert.Equal("a b", DescriptionParser.RemoveHtml("<p>a&quot;b</p>"));
        }

        [Fact]
        public void CutStringCutsThePlainTextOnlyWhenLonger()
        {
            // The limit counts plain text. Three letters fit a limit of 3 and come back without an
            // ellipsis. A longer text is cut to its first five characters, the space included, and
            // gets three dots.
            Assert.Equal("مكة", "<p>مكة</p>".CutString(3));
            Assert.Equal("مكة ا...", "<p>مكة المكرمة</p>".CutString(5));
        }

        [Fact]
        public void FavoritesAreStoredInSettingsOnceEachAndRemoved()
        {
            // Cleared first so the results below depend only on these calls.
            Settings.Favorite = "";

            Favorite.AddToFavofite(10);
            Favorite.AddToFavofite(103);
            Assert.True(Favorite.InFavorite(103));
            Assert.False(Favorite.InFavorite(3));
            // GetAutoFavoriteIcon picks the filled footer icon for a stored id and the plain one
            // otherwise.
            Assert.Equal(Favorite.IS_FAVORITE_FOOTER_ICON_URI, Favorite.GetAutoFavoriteIcon(10));

            Favorite.RemoveFromFavorite(10);
            // Removing 10 leaves only 103, and removing the last id leaves an empty list.
            Assert.Equal(new[] { 103 }, Favorite.FavoritList);
            Assert.Equal(Favorite.FAVORITE_FOOTER_ICON_URI, Favorite.GetAutoFavoriteIcon(10));
            Favorite.RemoveFromFavorite(103);
            Assert.Empty(Favorite.FavoritList);
        }

        [Fact]
        public void LanguageRoundTripsThroughSettings()
        {
            try
            {
                // The stored value is produced by GetLanguageStr, and GetLanguage reads it back as
                // the same language.
                Settings.Language = LanguageHelper.GetLanguageStr(Language.English);
                LanguageHelper.AdaptLanguageResource();
                Assert.Equal(Language.English, LanguageHelper.GetLanguage(Settings.Language));
                Assert.Equal("Search", AppResources.Search);
                // The Makkah resource keeps its Arabic text even with English resources loaded.
                Assert.Equal("مكة المكرمة", AppResources.Makkah);

                Settings.Language = LanguageHelper.GetLanguageStr(Language.Arabic);
                LanguageHelper.AdaptLanguageResource();
                // Arabic is stored as "0", and the current language title comes from the Arabic
                // resource.
                Assert.Equal("0", Settings.Language);
                Assert.Equal("بحث", AppResources.Search);
                Assert.Equal(AppResources.Arabic, LanguageHelper.GetCurrentLanguageTitle());
            }
            finally
            {
                Settings.Language = "0";
                LanguageHelper.AdaptLanguageResource();
            }
        }

        [Fact]
        public async Task ACategoryIsInAnAreaOnlyWhereItsPostsAreRelatedToPlaces()
        {
            await AppHost.StartAtHome();
            var categories = App.Categroies.CategoryList;

            // Posts in categories 3 and 4 are related to places, in Makkah and Madinah
            // respectively.
            Assert.True(categories.Single(x => x.Id == 3).AnyPlaceInCagegory(App.Makka.Id));
            Assert.True(categories.Single(x => x.Id == 4).AnyPlaceInCagegory(App.Madina.Id));
            // Category 5 has a post in Makkah, but one related to no place.
            Assert.False(categories.Single(x => x.Id == 5).AnyPlaceInCagegory(App.Makka.Id));
            Assert.False(categories.Single(x => x.Id == 5).AnyPlaceInCagegory(App.Madina.Id));
        }

        [Fact]
        public void PostsAndCategoriesReadFromJson()
        {
            var post = JsonConvert.DeserializeObject<Post>(@"{""id"":7,""type"":""place"",""order"":2,""latitude"":""21.4"",""longitude"":""39.8"",
                ""content"":{""ar"":{""title"":""t"",""description"":""d"",""attachments"":[{""link"":""l"",""thumbnailLink"":""tl""}]}},
                ""taxonomies"":{""category"":[3]},""relations"":{""place"":[10]},""media"":[{""type"":""soundcloud"",""embeddedLink"":""e""}]}");
            Assert.Equal(7, post.Id);
            // The type string "place" maps to PostTypeKey.Place, and latitude stays a string.
            Assert.Equal(PostTypeKey.Place, post.Type);
            Assert.Equal(2, post.Order);
            Assert.Equal("21.4", post.Latitude);
            Assert.Equal("d", post.Content.ar.CurrentDescription);
            Assert.Equal("tl", post.Content.ar.Attachments[0].ThumbnailLink);
            Assert.Equal(new[] { 3 }, post.Taxonomies.Category);
            // The JSON gives no area, and Area comes back as a single -1.
            Assert.Equal(new[] { -1 }, post.Taxonomies.Area);
            Assert.Equal(new[] { 10 }, post.Relations.Place);
            Assert.Equal("e", post.media[0].embeddedLink);

            var categories = JsonConvert.DeserializeObject<MainCategories>(@"{""data"":[{""id"":1,""type"":""area"",""content"":{""ar"":{""title"":""مكة المكرمة"",""slider"":""s""}},""attachments"":[]}]}");
            var area = Assert.Single(categories.CategoryList);
            Assert.Equal(TaxonomyTypeKey.Area, area.Type);
            // An area with no order in its JSON leaves Order null rather than zero.
            Assert.Null(area.Order);
            Assert.Equal("s", area.Contents.ar.Slider);
        }
    }
}
