/*
 * Adds no member to Label, so it behaves exactly as a plain Label.
 */
using Xamarin.Forms;

namespace MistaksInHaramin.CustomControl
{
    public class CustomLabel : Label
    {
    }
}
