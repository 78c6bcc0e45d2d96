/*
 * Shows a single post, binding to a DetailPostViewModel made in the constructor. Init must pass a
 * post first, because both button handlers return early while ViewModel.Post is null. Sharing
 * hands the built text to the platform IShareable service, and favoriting stores the post id.
 */
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPostGrid : Grid
    {
        DetailPostViewModel ViewModel;

        public DetailPostGrid()
        {
            InitializeComponent();
            ViewModel = new DetailPostViewModel();
            BindingContext = ViewModel;
        }

        private void ShareButton_Clicked(object sender, EventArgs e)
        {
            if (ViewModel.Post == null)
                return;

            IShareable share = DependencyService.Get<IShareable>();
            string messageToShare = "";
            if (ViewModel.DataType == DataType.Video || ViewModel.DataType == DataType.Audio)
                messageToShare = ViewModel.Description + "\n" + ViewModel.MediaSource;
            else
                messageToShare = ViewModel.Description;
            // HTML is stripped before the title and footer are added, so only the description and
            // media source go through the parser.
            messageToShare = DescriptionParser.RemoveHtml(messageToShare);
            messageToShare = ViewModel.Title + "\n\n" + messageToShare + "\n\nللمزيد من برامجنا\nhttp://apps.example/ar";
            share.ShareText(messageToShare, Helper.ShareTitleOfChooseApp);
        }

        internal void Init(Post post)
        {
            ViewModel.Init(post);
        }

        private void FavoriteButton_Clicked(object sender, EventArgs e)
        {
            if (ViewModel.Post == null)
                return;
            // The icon is set whether or not the id was already stored, and the check stops a
            // duplicate add.
            ViewModel.FavoriteIcon = Favorite.GetIsFavoriteIconUri();
            if (!Favorite.InFavorite(ViewModel.Post.Id))
                Favorite.AddToFavofite(ViewModel.Post.Id);
        }
    }
}
