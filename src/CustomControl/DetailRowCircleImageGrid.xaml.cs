/*
 * Builds a tappable grid row for a place post, bound to a view model holding the title, a
 * shortened description and an image taken from one of the post's attachments. A tap shows the
 * page's overlay, plays a short press animation and then pushes a details page. When the row is
 * flagged as a mistake section and both Area and MistakeCategory are set, the tap first searches
 * the loaded data for a matching mistake post. These properties are read only at tap time, so they
 * can be set after construction.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ImageCircle.Forms.Plugin.Abstractions;
using MistaksInHaramin.Helpers;
using HelperClass = MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Models;

namespace MistaksInHaramin.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailRowCircleImageGrid : Grid
    {
        public DetailRowViewModel ViewModel { get; set; }
        /// <summary>
        /// This constructor leaves ViewModel null and attaches no tap handler.
        /// </summary>
        public DetailRowCircleImageGrid()
        {
            InitializeComponent();
        }

        public bool IsMistakeSection { get; set; }
        public Cateogry Area { get; set; }
        public Cateogry MistakeCategory { get; set; }

        public DetailRowCircleImageGrid(Post post, BasicLayout page)
        {
            string desc = HelperClass.StringEx.CutString(post.Content.ar.CurrentDescription, 40);
            // The first attachment whose link contains "map" in any letter case is skipped: for a
            // map link followed by a photo, the photo is chosen. If every attachment is a map
            // link, the first one is used.
            Attachment resultAtt = post?.Content?.ar?.Attachments?.FirstOrDefault(x => !x.Link.ToLower().Contains("map")) ?? post?.Content?.ar?.Attachments?.FirstOrDefault();
            var imageSource = CashImageHelper.GetImageSource(resultAtt, PostType.Place, true, true);

            ViewModel = new DetailRowViewModel
            {
                Title = post.Content.ar.Title,
                Description = desc,
                Image = imageSource
            };

            InitializeComponent();
            BindingContext = ViewModel;


            var gr = new TapGestureRecognizer();
            gr.Tapped += async (s, e) =>
            {
                // A visible overlay means an earlier tap is already in progress, so this tap does
                // nothing.
                if (!page.OverlayGrid.IsVisible)
                {
                    // Shown before the animation and navigating so further taps are blocked; this
                    // handler never hides it again.
                    page.OverlayGrid.IsVisible = true;

                    await this.ScaleTo(0.95, 50, Easing.CubicOut);
                    await this.ScaleTo(1, 50, Easing.CubicIn);

                    if (IsMistakeSection && post != null && Area != null && MistakeCategory != null)
                    {
                        // The post must list this place in its relations and also match the
                        // category and the area ids.
                        var resultPost = App.Data.Data.FirstOrDefault(x => HelperClass.Helper.IsExistsInArray(post.Id, x.Relations?.Place) && HelperClass.Helper.IsExistsInArray(MistakeCategory.Id, x.Taxonomies?.Category) && HelperClass.Helper.IsExistsInArray(Area.Id, x.Taxonomies?.Area));

                        if (resultPost != null)
                        {
                            App.DetailPostPage.Init(resultPost);
                            await Application.Current.MainPage.Navigation.PushAsync(App.DetailPostPage);
                        }
                        else
                        {
                            App.PlaceDetailsPage.Init(post);
                            await Application.Current.MainPage.Navigation.PushAsync(App.PlaceDetailsPage);
                        }
                    }
                    else
                    {
                        App.PlaceDetailsPage.Init(post);
                        await Application.Current.MainPage.Navigation.PushAsync(App.PlaceDetailsPage);
                    }
                }
            };
            GestureRecognizers.Add(gr);
        }
    }
}
