/*
 * Reads Users rows for a single user or for a search by name.
 */
using System.Data;
using EvreTix.Model;

namespace EvreTix.BLL
{
    public class B_User
    {
        public M_UserInfo GetUserByUserID(int userId)
        {
            return DBHelper.GetModel<M_UserInfo>(DBHelper.ExecuteTable("select * from Users where UserID=@p0", userId));
        }

        /// <summary>
        /// 用户名包含name的用户
        /// </summary>
        public DataTable GetName(string name)
        {
            // The alias gives the first column the lowercase name userid in the returned table.
            return DBHelper.ExecuteTable("select UserID as userid, UserName from Users where UserName like '%' || @p0 || '%'", name);
        }
    }
}
