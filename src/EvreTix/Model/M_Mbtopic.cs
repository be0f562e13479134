/*
 * Holds the Mbtopic columns used by callers of B_Mbtopic.GetSelect.
 */
namespace EvreTix.Model
{
    public class M_Mbtopic
    {
        public int id { get; set; }
        public string Content { get; set; }
        public int ForId { get; set; }
        public int ForwardTID { get; set; }
        public int Sendto { get; set; }
    }
}
