/*
 * Builds a settings form of a location switch and a language picker in the base layout's scroll
 * view. Each change is written to Settings at once. The switch also turns the registered
 * ILocationProvider on or off. The picker reloads the language resources and refreshes the label
 * that shows the current language.
 */
using System.Collections.Generic;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Resx;
using Xamarin.Forms;

namespace MistaksInHaramin.Pages
{
    /// <summary>
    /// Location alerts on or off, and the language of the app's texts.
    /// </summary>
    public class SettingPage : BasicLayout
    {
        public SettingPage()
        {
            Title = AppResources.Settings;

            var locationSwitch = new Switch { IsToggled = Settings.IsLocationEnabled, HorizontalOptions = LayoutOptions.Start };
            locationSwitch.Toggled += (s, e) =>
            {
                Settings.IsLocationEnabled = e.Value;
                DependencyService.Get<ILocationProvider>().Enabled = e.Value;
            };

            var languageLabel = new Label { Text = LanguageHelper.GetCurrentLanguageTitle(), HorizontalOptions = LayoutOptions.End };
            // The index and the Language value are cast into each other in both directions, so the
            // items must stay in the order of the Language values.
            var languagePicker = new Picker
            {
                Title = AppResources.LanguageSelection,
                ItemsSource = new List<string> { AppResources.Arabic, AppResources.English },
                SelectedIndex = (int)LanguageHelper.GetLanguage(Settings.Language)
            };
            languagePicker.SelectedIndexChanged += (s, e) =>
            {
                Settings.Language = LanguageHelper.GetLanguageStr((Language)languagePicker.SelectedIndex);
                // Texts that this page and others have already taken from AppResources keep the
                // old language; only languageLabel is refreshed here.
                LanguageHelper.AdaptLanguageResource();
                languageLabel.Text = LanguageHelper.GetCurrentLanguageTitle();
            };

            MainBodyScrollView.Content = new StackLayout
            {
                Padding = 20,
                Children =
                {
                    new Label { Text = AppResources.LocationDetection, HorizontalOptions = LayoutOptions.End, TextColor = BriretecSpecialDesigen.BriretecGreen },
                    locationSwitch,
                    new Label { Text = AppResources.LanguageSelection, HorizontalOptions = LayoutOptions.End, TextColor = BriretecSpecialDesigen.BriretecGreen },
                    languageLabel,
                    languagePicker
                }
            };
        }
    }
}
