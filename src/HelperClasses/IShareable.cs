/*
 * Abstracts sharing either plain text or a link with a message, each under a title.
 */
namespace MistaksInHaramin.HelperClasses
{
    public interface IShareable
    {
        void ShareText(string textToShare, string shareTitle);

        void ShareLink(string url, string message, string shareTitle);
    }
}
