/*
 * One row in a place details section, holding a related post, its title and a short description.
 */
using Xamarin.Forms;

namespace MistaksInHaramin.Models
{
    public class DetailRowViewModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public ImageSource Image { get; set; }
        public Post Post { get; set; }
    }
}
