/*
 * Finds the entries in App.Data.Data whose Arabic title contains the search text and lists one
 * DetailRowCategoryGrid per match under a count label. If nothing matches, it shows a no-results
 * message and a back button that pops the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchGrid : Grid
	{
    string text;
    SearchPage parentPage;
		public SearchGrid(string searchText, SearchPage searchPage)
		{
			InitializeComponent();
      parentPage = searchPage;
      text = searchText;
      Search(searchText);     
		}

    void BackedButton_Clicked(object sender, EventArgs e)
    {
      Navigation.PopAsync();
    }


    public void Search(string serachText)
    {
      // Null entries and entries without an Arabic title are skipped; Contains is case-sensitive
      // and ordinal, so an empty search text matches every remaining entry.
      var result = App.Data.Data.FindAll(x => x?.Content?.ar?.Title != null && x.Content.ar.Title.Contains(serachText));
      if (result.Count > 0)
      {
        resultLable.Text = string.Format(Resx.AppResources.SearchResultsCount + " {0}", result.Count.ToString());
        var white = true;
        foreach (var item in result)
        {
          // Rows alternate white and BriretecWhite, starting with white.
          ResultStackLayout.Children.Add(new CustomControl.DetailRowCategoryGrid(item, parentPage) { BackgroundColor = (white ? Color.White : BriretecSpecialDesigen.BriretecWhite) });
          white = !white;
        }

        // Returning here means the no-results text and back button are shown only when there are
        // zero matches.
        return;
      }

      resultLable.Text = string.Format(Resx.AppResources.NoResultsFor + " {0}", serachText);
      backButton.IsVisible = true;
    }

  }


}
