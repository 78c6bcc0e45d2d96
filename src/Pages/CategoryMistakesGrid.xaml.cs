/*
 * Shows the posts of one type in two tabs, split by whether each post's area list holds the Makka
 * id or the Madina id. The constructor sets the title, selects the Makka tab, wires the tab taps,
 * then filters App.Data.Data once per area. It adds one DetailRowCategoryGrid per post, one per
 * row in column 0. Both lists are built once; tapping a tab only swaps header colors, icons and
 * which scroll view is visible.
 */
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class CategoryMistakesGrid : Grid
	{
		public CategoryMistakesGrid (string type, string title, BasicLayout page)
		{
			// Must run first, because it creates the named XAML elements used below.
			InitializeComponent ();
			labelTitle.Text = title;

			// Makka is selected before any tap, so it is the default tab.
			initMakaTab ();
			initTabs ();




			// With no data, both lists stay empty but the tabs still switch.
			if (App.Data != null) {
				/// put all mistaks em form data
				IEnumerable<Post> makkaPosts = App.Data.Data.Where (x => (x.Content != null)
				                                             && (x.Type == type)
				                                             && (x.Taxonomies.Area.Contains (App.Makka.Id)));

				// Rows alternate starting with white: row 0 white, row 1 BriretecWhite, row 2
				// white again. Restarting white and count for the second list keeps both tabs
				// aligned the same way.
				bool white = true;
				int count = 0;
				foreach (Post post in makkaPosts) {
					// count++ places the first post in row 0, the second in row 1, and so on.
					gridMistakesMakaTab.Children.Add (new DetailRowCategoryGrid (post,page) {
						BackgroundColor = white ? Color.White : BriretecSpecialDesigen.BriretecWhite
					}, 0, count++);
					white = !white;
				}



				// A post whose area list holds both ids appears in both tabs.
				IEnumerable<Post> madinaPosts = App.Data.Data.Where (x => (x.Content != null)
				                                                && (x.Type == type)
				                                                && (x.Taxonomies.Area.Contains (App.Madina.Id)));

				white = true;
				count = 0;
				foreach (Post post in madinaPosts) {

					gridMistakesAlamdinaTab.Children.Add (new DetailRowCategoryGrid (post,page) {
						BackgroundColor = white ? Color.White : BriretecSpecialDesigen.BriretecWhite
					}, 0, count++);
					white = !white;
				}
			}

		}

		void initTabs ()
		{
			gridAlamdinaTab.GestureRecognizers.Add (new TapGestureRecognizer {
				Command = new Command (async (o) => {
					// Shrinks the header over 50 ms, switches tabs, then restores it as press
					// feedback.
					await gridAlamdinaTab.ScaleTo (0.95, 50, Easing.CubicOut);
					initAlmadinaTab ();
					await gridAlamdinaTab.ScaleTo (1, 50, Easing.CubicIn);
				})
			});


			gridMakaTab.GestureRecognizers.Add (new TapGestureRecognizer {
				Command = new Command (async (o) => {
					await gridMakaTab.ScaleTo (0.95, 50, Easing.CubicOut);
					initMakaTab ();
					await gridMakaTab.ScaleTo (1, 50, Easing.CubicIn);

				})
			});


		}

		/// <summary>
		/// Sets the same six properties as initMakaTab with the roles swapped, so no styling from
		/// the other tab remains.
		/// </summary>
		void initAlmadinaTab ()
		{

			gridAlamdinaTab.BackgroundColor = BriretecSpecialDesigen.BriretecGreenWhite;
			labelAlmadinaTab.TextColor = Color.White;
			imageAlmadinaTab.Source = "madina_icon.png";

			gridMakaTab.BackgroundColor = Color.White;
			labelMakaTab.TextColor = BriretecSpecialDesigen.BriretecGreenWhite;
			imageMakaTab.Source = "makkah_icon_green.png";

			scrollMistakesAlmadinaTab.IsVisible = true;
			scrollMistakesMakaTab.IsVisible = false;

		}

		void initMakaTab ()
		{
			gridAlamdinaTab.BackgroundColor = Color.White;
			labelAlmadinaTab.TextColor = BriretecSpecialDesigen.BriretecGreenWhite;
			imageAlmadinaTab.Source = "madina_icon_green.png";

			gridMakaTab.BackgroundColor = BriretecSpecialDesigen.BriretecGreenWhite;
			labelMakaTab.TextColor = Color.White;
			imageMakaTab.Source = "makkah_icon.png";

			scrollMistakesAlmadinaTab.IsVisible = false;
			scrollMistakesMakaTab.IsVisible = true;
		}
	}
}
