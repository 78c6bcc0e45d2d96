/*
 * Builds the page for one category by hiding the base scroll view, hosting a
 * PlacesMistakesTabsGrid in its place and binding a view model filled from the category's Arabic
 * content. The heading and both images depend only on whether the category is App.Makka. Leaving
 * the page scrolls both tabs of the grid back to the top.
 */
using System;
using Xamarin.Forms;

namespace MistaksInHaramin.Pages
{
  public class PlacesMistakesTabsPage : BasicLayout
  {
    public PlacesMistakesTabsViewModel ViewModel { get; set; }

    public PlacesMistakesTabsGrid CustomMainGrid { get; set; }

    public PlacesMistakesTabsPage(Models.Cateogry cat)
    {
      MainBodyScrollView.IsVisible = false;
      MainForAdjDataView.Padding = 0;
      MainForAdjDataView.Spacing = 0;
      CustomMainGrid = new PlacesMistakesTabsGrid(this, cat);
      MainForAdjDataView.Children.Add(CustomMainGrid);
      ViewModel = new PlacesMistakesTabsViewModel();
      ViewModel.Title = cat.Contents.ar.Title;
      ViewModel.Description = MistaksInHaramin.HelperClasses.DescriptionParser.RemoveHtml(cat.Contents.ar.Slider);
      // This must follow the Description assignment, because getFormattedString reads
      // ViewModel.Description for its second span; if the two lines were swapped, that span would
      // be built from null.
      ViewModel.FormattedStringDescription = getFormattedString(cat);
                        // Any category other than App.Makka gets the Madinah images.
                        ViewModel.MainImageSource = App.Makka == cat ? "Makkah_Full.jpg" : "almadina_full.jpg";
        ViewModel.MainImageForMistakesSource = App.Makka == cat ? "mistake_makkah_home.jpg" : "mistake_madinah_home.jpg";
      BindingContext = ViewModel;
    }

    FormattedString getFormattedString(Models.Cateogry cat)
    {
      // The quoted Arabic city name is chosen by the same App.Makka check that picks the images.
      string line1 = "\"" + (App.Makka == cat ? "مكة المكرمة" : "المدينة المنورة") + "\"";
      Span boldLine1 = new Span
      {
        Text = line1,
        FontSize = 18,
        FontAttributes = FontAttributes.Bold,
        ForegroundColor = Color.FromHex("#FFF3BF")
      };

      // A single space separates the bold heading from the description in the same run of text.
      Span spaceBetweenLine1And2 = new Span
      {
        Text = " ",
        FontSize = 16
      };

      Span normalLine2 = new Span
      {
        Text = ViewModel.Description,
        FontSize = 18,
      };

      var spanList = new System.Collections.Generic.List<Span>
      {
        boldLine1,
        spaceBetweenLine1And2,
        normalLine2

      };

      FormattedString fs = new FormattedString();
      foreach (Span span in spanList)
      {
        fs.Spans.Add(span);
      }
      return fs;
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      // Both tabs are reset without animation, and the returned tasks are not awaited, so the
      // reset may finish after the page has gone.
      CustomMainGrid.ScrollMistakesTab.ScrollToAsync(0, 0, false);
      CustomMainGrid.ScrollPlacesTab.ScrollToAsync(0, 0, false);
    }

    protected override bool OnBackButtonPressed()
    {
      return base.OnBackButtonPressed();
    }
  }

  public class PlacesMistakesTabsViewModel
  {
    public string MainImageSource { get; set; }

    public string MainImageForMistakesSource { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public FormattedString FormattedStringDescription { get; set; }
  }
}
