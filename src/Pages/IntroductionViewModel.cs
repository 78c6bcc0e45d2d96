namespace MistaksInHaramin.Pages
{
    /// <summary>
    /// One step of the introduction carousel.
    /// </summary>
    public class IntroductionViewModel
    {
        public string Image { get; set; }
        public string DotImage { get; set; }
        public string Text { get; set; }
        public int Index { get; set; }
    }
}
