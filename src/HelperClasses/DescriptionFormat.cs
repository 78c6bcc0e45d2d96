/*
 * Lists the formats a description can take: Hadith, Aaya, Quetes or Default.
 */
namespace MistaksInHaramin.HelperClasses
{
    public enum DescriptionFormat
    {
        Hadith,
        Aaya,
        Quetes,
        Default,
    }
}
