/*
 * Runs a ten-step onboarding walkthrough, showing an image, a pagination indicator and a
 * description taken by one shared index from three parallel lists. The constructor shows the first
 * step, and Next advances one step per tap; Next after the last step, Skip or the back button
 * leave the page. Leaving replaces the main page with App.NavigationPage when IsFirst is set, or
 * pops the modal otherwise, then recolors the navigation bar.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroductionPage : ContentPage
    {
        public bool IsFirst { get; set; }
        /// <summary>
        /// initData reads all three lists with one index, so they must keep the same length and
        /// order.
        /// </summary>
        public List<string> IntroImages { get; set; } = new List<string>()
        {
			"onboarding_1.png",
			"onboarding_2.png",
			"onboarding_3.png",
			"onboarding_4.png",
			"onboarding_5.png",
			"onboarding_6.png",
			"onboarding_7.png",
			"onboarding_8.png",
			"onboarding_9.png",
			"onboarding_10.png"
		};

        public List<string> paginationImages { get; set; } = new List<string>()
		{
			"Pagination1.png",
			"Pagination2.png",
			"Pagination3.png",
			"Pagination4.png",
			"Pagination5.png",
			"Pagination6.png",
			"Pagination7.png",
			"Pagination8.png",
			"Pagination9.png",
			"Pagination10.png"
		};


		public List<string> IntroDescriptions { get; set; } = new List<string>()
        {
		    "في الصفحة الرئيسية عند الضغط على صورة أحد الحرمين الشريفين فإنه يتم استعراض الأماكن الخاصة بهذا الحرم",
		    "\u200B\u200B\u200B\u200B\u200B\u200Bيمكنك العودة إلى الصفحة الرئيسية أو التنقل بين أقسام التطبيق من خلال القائمة الرئيسية",
		    "\u200B\u200Bاستقبال تنبيهات حول المكان الأقرب إلى موقعك الجغرافي الحالي",
		    "\u200B\u200B\u200B\u200Bاستعراض قائمة الأماكن والمقالات والأذكار التي قمت بتعيين إشارات مرجعية عليها لحفظها\u200B",
		    "عرض الصور والخرائط ومقاطع الفيديو داخل كل مكان من الأماكن التي يتم استعراضها\u200B",
		    "\u200Bعرض الفضائل والخصائص المتاحة داخل كل مكان من الأماكن التي يتم استعراضها\u200B",
		    "عرض الأحكام والآداب المتعلّقة بالمكان الذي تتصفحه",
		    "تعَرَّف على جملة من الأخطاء تتعلق بالمكان الذي تتصفحه",
		    "تعلّم المزيد من الأذكار \u200Bالخاصة بالمكان الذي تتصفحه\u200B",
		    "\u200Bاحفظ المقال الحالي في قائمة الإشارات المرجعية\u200B"
        };
        
        public IntroductionPage(bool isFirst)
        {
            IsFirst = isFirst;
            InitializeComponent();
            initData();
			nextButton.Clicked += NextButton_Clicked;
			skipButton.Clicked += SkipButton_Clicked;
        }

		/// <summary>
		/// Index of the next step to show, which equals the number of steps already shown.
		/// </summary>
		public int Index { get; set; }

        /// <summary>
        /// Shows the step at Index and then advances it: the constructor leaves Index at 1, and
        /// nine Next taps bring it to 10, the list count.
        /// </summary>
        void initData()
        {
			mainImage.Source = IntroImages[Index];
			paginationImage.Source = paginationImages[Index];
			descriptionLabel.Text = IntroDescriptions[Index];
            Index++;
        }

	    /// <summary>
	    /// Set while a step or exit runs, so taps arriving during an await return early.
	    /// </summary>
	    bool processIsWorking { get; set; }
		void SkipButton_Clicked(object sender, EventArgs e)
		{
			skipAction();
		}

		protected override bool OnBackButtonPressed()
		{
			skipAction();
			// Returning true consumes the back press so the platform does not pop the page;
			// skipAction does the leaving.
			return true;
		}

        async void NextButton_Clicked(object sender, EventArgs e)
        {
            if (processIsWorking)
                return;

            processIsWorking = true;

	        // All steps have been shown, so this tap leaves the page; the busy flag is left set,
	        // so later taps return early.
	        if (Index == IntroImages.Count)
	        {
		      
				if (IsFirst)
		        {
			        Application.Current.MainPage = App.NavigationPage;
		        }
		        else
		        {
					await Application.Current.MainPage.Navigation.PopModalAsync();
				}
				App.NavigationPage.BackgroundColor = Color.White;
				App.NavigationPage.Tint = Color.White;

		        App.NavigationPage.BackgroundColor = BriretecSpecialDesigen.BriretecGreenNavBar;
		        App.NavigationPage.Tint = BriretecSpecialDesigen.BriretecGreenNavBar;
		        return;
	        }

            initData();
	        processIsWorking = false;
        }

	    /// <summary>
	    /// Leaves the page like Next on the last step, then clears the busy flag.
	    /// </summary>
	    async void skipAction()
	    {
			if (processIsWorking)
				return;

		    processIsWorking = true;
		    if (IsFirst)
		    {
			    Application.Current.MainPage = App.NavigationPage;
		    }
		    else
		    {
				await Application.Current.MainPage.Navigation.PopModalAsync();
			}
		    App.NavigationPage.Tint = Color.White;
		    App.NavigationPage.BackgroundColor = Color.White;

			App.NavigationPage.Tint = BriretecSpecialDesigen.BriretecGreenNavBar;
		    App.NavigationPage.BackgroundColor = BriretecSpecialDesigen.BriretecGreenNavBar;
			processIsWorking = false;
	    }
	}
}
