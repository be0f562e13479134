/*
 * Holds one Microb row. B_Microb.GetUpdate writes every field except UserId back.
 */
namespace EvreTix.Model
{
    public class M_Microb
    {
        public int id { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// B_Microb documents 1 as enabled and 0 as disabled.
        /// </summary>
        public int Start { get; set; }
        public int Certification { get; set; }
        public int Elect { get; set; }
        public string Remark { get; set; }
        public string CRemark { get; set; }
        public string Record { get; set; }
        public string Mbtitle { get; set; }
    }
}
