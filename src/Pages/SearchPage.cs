/*
 * Shows a SearchGrid for the given text as the base layout's scrolling content, with no padding or
 * spacing.
 */
using Xamarin.Forms;

namespace MistaksInHaramin.Pages
{
  public class SearchPage : BasicLayout
  {

    public SearchPage(string searchText) : base(true)
    {
      MainForAdjDataView.Padding = 0;
      MainForAdjDataView.Spacing = 0;
      var gird = new SearchGrid(searchText, this);

      MainBodyScrollView.Content = gird;
    }
  }
}
