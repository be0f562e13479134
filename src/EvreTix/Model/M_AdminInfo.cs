/*
 * Holds the Admin fields that GetModel fills from a row.
 */
namespace EvreTix.Model
{
    public class M_AdminInfo
    {
        public int AdminId { get; set; }
        public string AdminTrueName { get; set; }
    }
}
