/*
 * Builds a title banner: an 80-unit-high grid whose optional background image spans all of it,
 * with a bold title label followed by an icon centred in its middle row. Each constructor only
 * sets the properties and then calls InitializeControls, which copies their values into new
 * controls once. Changing Title, IconSource or the colours after construction does not update what
 * is shown.
 */
using Xamarin.Forms;

namespace MistaksInHaramin
{
	class TitleIconStackLayout : StackLayout
	{
		public string Title { get; set; }
		public string IconSource { get; set; }
		public Color BackColor { get; set; }
		public Color TextColor { get; set; }
		/// <summary>
		/// The initializer runs before any constructor body, so the two shorter constructors always
		/// draw the background image.
		/// </summary>
		public bool HasBackground { get; set; } = true;
	
		public TitleIconStackLayout(string title, string iconSource)
		{
			this.Title = title;
			this.IconSource = iconSource;
			this.BackColor = BriretecSpecialDesigen.BriretecGreenNavBar;
			this.TextColor = Color.White;
			InitializeControls();
		}

		public TitleIconStackLayout(string title, string iconSource, Color backColor)
		{
			this.Title = title;
			this.IconSource = iconSource;
			this.BackColor = backColor;
			this.TextColor = Color.White;
			InitializeControls();
		}

		public TitleIconStackLayout(string title, string iconSource, Color backColor, Color textColor, bool hasBackground = true)
		{
			this.Title = title;
			this.IconSource = iconSource;
			this.BackColor = backColor;
			this.TextColor = textColor;
			this.HasBackground = hasBackground;
			InitializeControls();
		}

		/// <summary>
		/// Must run after the properties are set, because their values are copied into the controls
		/// as they are created; calling it again would add a second grid.
		/// </summary>
		void InitializeControls()
		{
			var iconImage = new Image
			{
				Source = IconSource,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				BackgroundColor = BackColor
			};
			var labelTitle = new Label
			{
				Text = Title,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				XAlign = TextAlignment.End,
				YAlign = TextAlignment.Start,
				FontSize = BriretecSpecialDesigen.GetFontSizeOfTitle(),
				FontAttributes = FontAttributes.Bold,
				TextColor = TextColor,
				BackgroundColor = BackColor
			};

			// With HeightRequest 80, the 15/70/15 star rows give 12, 56 and 12 units.
			var titleGrid = new Grid
			{
				Padding = 0,
				RowSpacing = 0,
				ColumnSpacing = 0,
				RowDefinitions =
				{ 
					new RowDefinition { Height = new GridLength(15, GridUnitType.Star)},
					new RowDefinition { Height = new GridLength(70, GridUnitType.Star)},
					new RowDefinition { Height = new GridLength(15, GridUnitType.Star)},
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
				},
				BackgroundColor = BackColor,
				HeightRequest = 80
			};

			if (HasBackground)
			{
				// It is added before the text row, so it sits underneath; column 0 to 1 and rows 0
				// to 3 make it cover the whole grid.
				titleGrid.Children.Add(new Image { Source = "bg_titles.png", Aspect = Aspect.AspectFill }, 0, 1, 0, 3);
			}

			// Column 0, row 1 places the label and icon in the middle 70-star row only.
			titleGrid.Children.Add(
				new StackLayout
				{
					Children = { labelTitle, iconImage },
					Padding = 0,
					Spacing = 20,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Center
				},
				0, 1);
			Children.Add(titleGrid);
		}
	}
}
