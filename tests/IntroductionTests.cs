/*
 * Tests the introduction tour and the introduction carousel. A fresh install opens the tour
 * modally from the welcome page's button; after ten Next presses it replaces the main page with
 * the app's navigation page at its home page. The menu's tour is opened from the last toolbar
 * item, has IsFirst false, and only closes its modal page, whether by the tenth Next, by Skip or
 * by the back button. The carousel is built and pushed directly, then stepped through with its
 * labelled buttons.
 */
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.Pages;
using Xamarin.Forms;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The introduction tour, opened by the welcome's access button or by the menu, and the
    /// introduction carousel.
    /// </summary>
    public class IntroductionTests
    {
        /// <summary>
        /// Throws InvalidCastException when the image has a source that is not a file.
        /// </summary>
        static string File(Image image)
        {
            return ((FileImageSource)image.Source).File;
        }

        [Fact]
        public async Task NextShowsTheTenStepsThenTheFirstTourOpensTheApp()
        {
            ClearSettings();
            var app = await Launch();
            // On a fresh install the welcome page has a single button, and it opens the tour as
            // the only modal page.
            One<Button>(WelcomePage.MakkaPage).SendClicked();
            await Eventually(() => app.MainPage.Navigation.ModalStack.Count == 1);
            var tour = (IntroductionPage)app.MainPage.Navigation.ModalStack[0];

            for (var step = 0; step < 10; step++)
            {
                // Step numbers in file names start at 1: step 0 shows onboarding_1.png and
                // Pagination1.png.
                Assert.Equal("onboarding_" + (step + 1) + ".png", File(tour.FindByName<Image>("mainImage")));
                Assert.Equal("Pagination" + (step + 1) + ".png", File(tour.FindByName<Image>("paginationImage")));
                Assert.Equal(tour.IntroDescriptions[step], tour.FindByName<Label>("descriptionLabel").Text);
                // While the first tour runs, the app has not yet switched to its navigation page.
                Assert.NotSame(App.NavigationPage, app.MainPage);
                tour.FindByName<Button>("nextButton").SendClicked();
            }

            await Eventually(() => app.MainPage == App.NavigationPage);
            Assert.IsType<HomePage>(App.NavigationPage.CurrentPage);
        }

        [Fact]
        public async Task TheTourFromTheMenuClosesItselfOnTheTenthNextOnSkipAndOnBack()
        {
            var navigation = await StartAtHome();
            // The last toolbar item opens the tour from the menu.
            var menuItem = App.HomePage.ToolbarItems.Last();

            ((IMenuItemController)menuItem).Activate();
            await Eventually(() => navigation.Navigation.ModalStack.Count == 1);
            var tour = Assert.IsType<IntroductionPage>(navigation.Navigation.ModalStack[0]);
            Assert.False(tour.IsFirst);
            for (var step = 0; step < 10; step++)
                tour.FindByName<Button>("nextButton").SendClicked();
            await Eventually(() => navigation.Navigation.ModalStack.Count == 0);

            ((IMenuItemController)menuItem).Activate();
            await Eventually(() => navigation.Navigation.ModalStack.Count == 1);
            ((IntroductionPage)navigation.Navigation.ModalStack[0]).FindByName<Button>("skipButton").SendClicked();
            await Eventually(() => navigation.Navigation.ModalStack.Count == 0);

            ((IMenuItemController)menuItem).Activate();
            await Eventually(() => navigation.Navigation.ModalStack.Count == 1);
            // A true result means the tour handled the back press itself; it closes only the modal
            // page and keeps the main page.
            Assert.True(navigation.Navigation.ModalStack[0].SendBackButtonPressed());
            await Eventually(() => navigation.Navigation.ModalStack.Count == 0);
            Assert.Same(navigation, Application.Current.MainPage);
        }

        [Fact]
        public async Task TheCarouselStepsThroughItsItemsAndClosesOnTheLastNextOrSkip()
        {
            var navigation = await StartAtHome();
            var carousel = new IntroductionCrouselPage1();
            await navigation.Navigation.PushModalAsync(carousel);

            // Finds the single button with the given text on the carousel item currently shown.
            Button Button(string text) => One<Button>(carousel.CurrentPage, x => x.Text == text);
            // Five items: each must be the selected item and show its own onboarding image before
            // Next moves on.
            for (var item = 0; item < 5; item++)
            {
                Assert.Same(carousel.PageDataSource[item], carousel.SelectedItem);
                Assert.Equal(carousel.PageDataSource[item].Image, File(One<Image>(carousel.CurrentPage, x => x.Source is FileImageSource source && source.File.StartsWith("onboarding"))));
                Button("التالي").SendClicked();
            }
            // Next on the fifth item closes the carousel.
            await Eventually(() => navigation.Navigation.ModalStack.Count == 0);

            // A new carousel is pushed so Skip is tried from its first item.
            carousel = new IntroductionCrouselPage1();
            await navigation.Navigation.PushModalAsync(carousel);
            Button("تخطي").SendClicked();
            await Eventually(() => navigation.Navigation.ModalStack.Count == 0);
        }
    }
}
