/*
 * Shows the favorite posts as a scrollable list that is rebuilt from scratch whenever it changes.
 * FillFovrite clears MainForAdjDataView, then adds a title whose text depends on whether
 * Favorite.FavoritList is empty, the rows from fullFavoriteInList and a green footer block.
 * fullFavoriteInList matches each favorite id against App.Data.Data and skips ids with no matching
 * post. Each row's callback removes its post from favorites and calls FillFovrite again.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using MistaksInHaramin.HelperClasses;
using Plugin.Settings;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Resx;
using MistaksInHaramin.Models;

namespace MistaksInHaramin.Pages
{
    public class FavoritePage : BasicLayout
    {
        public FavoritePage() : base (true)
        {
            MainBodyScrollView.IsVisible = false;
            //it's this.MainForAdjDataView

            MainForAdjDataView.Padding = 0;
            MainForAdjDataView.Spacing = 0;

            this.FillFovrite();
        }

        private void FillFovrite()
        {
            #region Title
            // Clearing first lets a later call after a removal replace the content instead of
            // stacking a second copy.
            MainForAdjDataView.Children.Clear();
            StackLayout FirstPart = new StackLayout
            {
                Padding = 20
            };

            Label markLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                XAlign = TextAlignment.End,
                FontSize = 22,
                TextColor = BriretecSpecialDesigen.BriretecGreenNavBar
            };
            // The title counts stored ids, not matched posts, so ids with no loaded post still
            // give the browse text over an empty list.
            if (Favorite.FavoritList.Count==0)
            {
                markLabel.Text = AppResources.NoFavoriteList;
            }
            else
            {
                markLabel.Text = AppResources.BrowseFavoriteList;
            }
            FirstPart.Children.Add(markLabel);
            #endregion

            StackLayout final = new StackLayout
            {
                Spacing = 0
            };
            final.Children.Add(FirstPart);

            final.Children.Add(this.fullFavoriteInList());

            #region EmptyPlace
            final.Children.Add(new StackLayout()
            {
                HeightRequest = 40,
                BackgroundColor = BriretecSpecialDesigen.BriretecGreen
            });
            #endregion

            ScrollView mainScrollView = new ScrollView();
            mainScrollView.Content = final;

            MainForAdjDataView.Children.Add(mainScrollView);
        }

        StackLayout fullFavoriteInList()
        {
            // Alternates row backgrounds: the first shown row is white, the second BriretecWhite,
            // and so on.
            bool isOneCOlor = true;
            StackLayout sOut = new StackLayout();

            // If the data or its list is null, the layout comes back empty and only the title and
            // footer show.
            if (App.Data?.Data != null)
                foreach (int favItem in Favorite.FavoritList)
                {
                    Post post = App.Data.Data.FirstOrDefault(x => x.Id == favItem);
                    if (post != null)
                    {
                        sOut.Children.Add(new DetailRowFavoriteGrid(post,this, 
                            ()=>
                            {
                                Favorite.RemoveFromFavorite(post.Id);
                                // Rebuilding reads the updated favorites, so the removed row
                                // disappears and the colors realternate.
                                this.FillFovrite();
                            })
                            {
                                BackgroundColor = (isOneCOlor) ? Color.White : BriretecSpecialDesigen.BriretecWhite
                            });

                        // Toggled only when a row is added, so skipped ids do not break the
                        // alternation.
                        isOneCOlor = !isOneCOlor;
                    }
                }
            return sOut;
        }

    }
}
