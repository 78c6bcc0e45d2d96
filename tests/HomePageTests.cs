/*
 * Tests the home page after a fresh online start. The first test taps each tile and row, checks
 * that the matching page becomes current, and pops back each time. The second test follows the GPS
 * message: its enable button opens the settings page and hides the message, popping back shows it
 * again, and its text-less button closes it. A relaunch with IsLocationEnabled already stored must
 * not show the message.
 */
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Pages;
using Xamarin.Forms;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The home page: its tiles and rows, and the GPS message.
    /// </summary>
    public class HomePageTests
    {
        [Fact]
        public async Task TheTilesAndRowsOpenTheirPages()
        {
            var navigation = await StartAtHome();
            var tiles = All<PlaceGrid>(App.HomePage);
            var rows = All<TitleIconStackLayout>(App.HomePage);
            Assert.Equal(new[] { "مكة المكرمة", "المدينة المنورة" }, tiles.Select(x => x.ViewModel.Title));
            Assert.Equal(new[] { "الأذكار", "الأحكام", "الفضائل" }, rows.Select(x => x.Title));

            // The targets follow the order of the views: the two area tiles first, then the three
            // rows.
            var targets = new Page[] { App.MakkaPage, App.MadinaPage, App.AzkarPage, App.AhkamPage, App.FadaalPage };
            var views = tiles.Cast<View>().Concat(rows).ToList();
            for (var i = 0; i < views.Count; i++)
            {
                await TapAndWait(views[i], () => CurrentPage == targets[i]);
                await navigation.PopAsync();
            }
        }

        [Fact]
        public async Task TheGpsMessageShowsWhileLocationAlertsAreOffAndOpensTheSettings()
        {
            var navigation = await StartAtHome();
            var message = One<GpsMessageGrid>(App.HomePage);
            Assert.True(message.IsVisible);

            // The button whose text contains the word shown is the one that opens the settings.
            One<Button>(message, x => x.Text != null && x.Text.Contains("تفعيل")).SendClicked();
            await Eventually(() => CurrentPage is SettingPage);
            Assert.False(message.IsVisible);

            await navigation.PopAsync();
            Assert.True(message.IsVisible);
            // The button with no text closes the message.
            One<Button>(message, x => x.Text == null).SendClicked();
            Assert.False(message.IsVisible);

            // Clearing the settings first means only IsLocationEnabled is stored before the
            // relaunch; setting MainPage repeats what StartAtHome does.
            ClearSettings();
            Helpers.Settings.IsLocationEnabled = true;
            await Launch();
            Application.Current.MainPage = App.NavigationPage;
            Assert.False(One<GpsMessageGrid>(App.HomePage).IsVisible);
        }
    }
}
