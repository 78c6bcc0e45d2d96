/*
 * Hides the inherited scroll view and fills the inherited layout, with no padding or spacing, with
 * one grid built from the type, title and page.
 */
using Xamarin.Forms;


namespace MistaksInHaramin.Pages {


	public class CategoryMistakesPage : BasicLayout {

		public CategoryMistakesPage (string type, string title)
		{
			MainBodyScrollView.IsVisible = false;
			MainForAdjDataView.Padding = 0;
			MainForAdjDataView.Spacing = 0;
			MainForAdjDataView.Children.Add (new CategoryMistakesGrid (type, title, this));
		}
	}
}
