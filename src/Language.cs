/*
 * Lists the two languages the app distinguishes: Arabic and English.
 */
namespace MistaksInHaramin
{
    public enum Language
    {
        Arabic,
        English,
    }
}
