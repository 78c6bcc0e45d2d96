/*
 * Lists the places for a category and an area under a coloured heading and the category's image,
 * with one row for each place that category.GetPlaces returns for area.Id. Each row is marked as
 * part of the mistakes section, is given the area and the category, and alternates between a white
 * and a light background.
 */
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Models;
using Xamarin.Forms;

namespace MistaksInHaramin.Views
{
    /// <summary>
    /// The places of an area where the mistakes of one category happen.
    /// </summary>
    public class MistakePlacesPage : BasicLayout
    {
        public MistakePlacesPage(Cateogry category, Cateogry area)
        {
            // Only the Arabic title is used, whatever language is selected.
            Title = category.Contents.ar.Title;
            var list = new StackLayout { Spacing = 0, Padding = 0 };
            list.Children.Add(new StackLayout
            {
                Padding = 10,
                BackgroundColor = Color.FromHex("#BB8C50"),
                Children = { new Label { Text = category.Contents.ar.Title, FontAttributes = FontAttributes.Bold, TextColor = Color.White, HorizontalOptions = LayoutOptions.EndAndExpand } }
            });
            list.Children.Add(new Image { Source = CashImageHelper.GetImageSourceForCategory(category, area, false, true), Aspect = Aspect.AspectFill, HeightRequest = 200 });

            // The flag flips after each row, so rows 1, 3 and 5 are white and rows 2, 4 and 6 use
            // BriretecWhite.
            var white = true;
            foreach (var place in category.GetPlaces(area.Id))
            {
                list.Children.Add(new DetailRowCircleImageGrid(place, this)
                {
                    IsMistakeSection = true,
                    Area = area,
                    MistakeCategory = category,
                    BackgroundColor = white ? Color.White : BriretecSpecialDesigen.BriretecWhite
                });
                white = !white;
            }
            MainBodyScrollView.Content = list;
        }
    }
}
