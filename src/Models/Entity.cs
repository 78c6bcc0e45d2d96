/*
 * Base for SQLite rows, whose integer Id the database assigns automatically.
 */
using SQLite;

namespace MistaksInHaramin.Models
{
    public class Entity
    {
        [PrimaryKey,AutoIncrement]
        public int Id { get; set; }
    }
}
