/*
 * Holds a user's numeric id and name as a plain data object.
 */
namespace EvreTix.Model
{
    public class M_UserInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
    }
}
