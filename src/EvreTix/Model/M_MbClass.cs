/*
 * Holds one MbClass row as mapped by DBHelper.GetModel.
 */
namespace EvreTix.Model
{
    public class M_MbClass
    {
        public int id { get; set; }
        public string ClassName { get; set; }
        public int Classid { get; set; }
    }
}
