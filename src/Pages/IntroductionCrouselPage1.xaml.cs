/*
 * Shows five onboarding slides in a swipeable carousel, each built from an image, a pagination-dot
 * image and an Arabic caption. Next moves the selection forward one slide and, on the last slide,
 * closes the page like Skip does. Closing pops the modal page and then recolours the app's
 * navigation bar.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Xamarin.Forms.PlatformConfiguration;
using System.Threading.Tasks;
namespace MistaksInHaramin.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IntroductionCrouselPage1 : Xamarin.Forms.CarouselPage
	{
		public List<IntroductionViewModel> PageDataSource { get; set; }
		public IntroductionCrouselPage1()
		{
			InitializeComponent();
            PageDataSource = new List<IntroductionViewModel>
			{
				new IntroductionViewModel { Image = "onboarding_6.png", DotImage="Pagination5.png",Text = "\u200Bعرض الفضائل والخصائص المتاحة داخل كل مكان من الأماكن التي يتم استعراضها\u200B",Index = 5},
				new IntroductionViewModel { Image = "onboarding_7.png", DotImage="Pagination4.png",Text = "عرض الأحكام والآداب المتعلّقة بالمكان الذي تتصفحه",Index = 6},
				new IntroductionViewModel { Image = "onboarding_8.png", DotImage="Pagination3.png",Text = "تعَرَّف على جملة من الأخطاء تتعلق بالمكان الذي تتصفحه",Index = 7},
				new IntroductionViewModel { Image = "onboarding_9.png", DotImage="Pagination2.png",Text = "تعلّم المزيد من الأذكار \u200Bالخاصة بالمكان الذي تتصفحه\u200B",Index = 8},
				new IntroductionViewModel { Image = "onboarding_10.png", DotImage="Pagination1.png",Text = "\u200Bاحفظ المقال الحالي في قائمة الإشارات المرجعية\u200B",Index = 9}
			};
			// Each list item becomes one carousel page, so the list order is the slide order.
			this.ItemsSource = PageDataSource;


		}
        private async Task skipPage( )
        {   
            await Application.Current.MainPage.Navigation.PopModalAsync();
            App.NavigationPage.BackgroundColor = Color.White;
            App.NavigationPage.Tint = Color.White;
            // These later assignments override the white values set just above.
            App.NavigationPage.BackgroundColor = BriretecSpecialDesigen.BriretecGreenNavBar;
            App.NavigationPage.Tint = BriretecSpecialDesigen.BriretecGreenNavBar;
        }
		async void Next_Clicked(object sender, EventArgs e)
		{
			// IndexOf returns -1 when nothing matches, which makes the next step select slide 0.
			int CurruntPageIndex = PageDataSource.IndexOf((IntroductionViewModel)this.SelectedItem);
			if (CurruntPageIndex == PageDataSource.Count - 1)
			{
				(sender as Button).IsEnabled = false;
                await skipPage();
                return;
			}
			// For example, index 2 selects the slide at index 3.
			this.SelectedItem = PageDataSource[CurruntPageIndex + 1];
		}
		async void Skip_Clicked(object sender, EventArgs e)
		{
			(sender as Button).IsEnabled = false;
            await skipPage();
          
        } 
	}
}
