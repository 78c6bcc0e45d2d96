/*
 * Plain pair of an integer Id and an integer Title.
 */
namespace MistaksInHaramin.Models
{
    public class MistacksCategory
    {
        public int Id { get; set; }
        public int Title { get; set; }
    }
}
