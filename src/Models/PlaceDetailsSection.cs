/*
 * A titled list of detail rows with an icon, for one PlaceDetailsType. PlaceDetailsViewModel
 * clears each section and refills it with Add whenever a place is loaded.
 */
using System.Collections.Generic;

namespace MistaksInHaramin.Models
{
    public class PlaceDetailsSection
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public PlaceDetailsType Type { get; set; }
        public List<DetailRowViewModel> DetailRows { get; set; }
        /// <summary>
        /// Read live from DetailRows, so it follows every Add and Clear. Both constructors create
        /// the list, so it is non-null unless replaced through the setter.
        /// </summary>
        public int Count { get { return DetailRows.Count; } }
        public PlaceDetailsSection()
        {
            DetailRows = new List<DetailRowViewModel>();
        }

        public PlaceDetailsSection(string title, string icon, PlaceDetailsType type)
        {
            Title = title;
            Icon = icon;
            Type = type;
            DetailRows = new List<DetailRowViewModel>();
        }

        public void Add(DetailRowViewModel detailRow)
        {
            DetailRows.Add(detailRow);
        }

        public bool HasData()
        {
            if (DetailRows.Count > 0)
                return true;
            return false;
        }

        public void Clear()
        {
            DetailRows.Clear();
        }
    }
}
