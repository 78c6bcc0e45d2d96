/*
 * Drives the welcome screen shown while data downloads. It starts in a loading state with a
 * downloading message and a hidden button. FinishLoading then shows the button and the chosen
 * area's Slider text.
 */
using MistaksInHaramin.Models;
using MistaksInHaramin.Resx;
using Xamarin.Forms;

namespace MistaksInHaramin.Pages
{
    public class WelcomeViewModel : BaseViewModel
    {
        private bool isMaka;
        private string descriptionText;
        private bool isVisibleButton;
        private bool isLoading = true;
        /// <summary>
        /// Set once in the constructor and never raised through PropertyChanged, so later changes
        /// are not pushed to the view.
        /// </summary>
        public string ButtonText { get; set; }
        public string PointImageSource { get; set; }
        public string BackgrounImageSource { get; set; }

        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                descriptionText = value;
                RaisePropertyChanged(nameof(DescriptionText));
            }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }
        public bool IsVisibleButton
        {
            get { return isVisibleButton; }
            set
            {
                isVisibleButton = value;
                RaisePropertyChanged(nameof(IsVisibleButton));
            }
        }

        /// <summary>
        /// isMakaParam picks Makka over Madina for the text FinishLoading shows.
        /// </summary>
        public WelcomeViewModel(string pointImageSource, string backgrounImageSource, bool isMakaParam)
        {
            ButtonText = AppResources.AccessTheApplication;
            DescriptionText = AppResources.DataIsDownloading;
            isMaka = isMakaParam;
            PointImageSource = pointImageSource;
            BackgrounImageSource = backgrounImageSource;
        }

        /// <summary>
        /// Needs App.Makka or App.Madina with loaded contents, because their Slider text is read
        /// without null checks.
        /// </summary>
        public void FinishLoading()
        {
            IsLoading = false;
            IsVisibleButton = true;
            DescriptionText = isMaka ? App.Makka.Contents.ar.Slider : App.Madina.Contents.ar.Slider;

        }


    }
}
