/*
 * Looks up, filters, updates and deletes Mbtopic rows. It also maps a user name to its UserID in
 * Users. Every call goes through DBHelper with positional parameters.
 */
using System.Data;
using EvreTix.Model;

namespace EvreTix.BLL
{
    public class B_Mbtopic
    {
        public M_Mbtopic GetSelect(int id)
        {
            return DBHelper.GetModel<M_Mbtopic>(DBHelper.ExecuteTable("select * from Mbtopic where id=@p0", id));
        }

        /// <summary>
        /// types为0时按用户ID列表(空为全部)，为1时按内容查询
        /// </summary>
        public DataTable GetSelectByUidOrCont(string keys, int types)
        {
            if (types == 1)
            {
                // keys is matched anywhere in Content. Any % or _ inside keys also works as a
                // wildcard.
                return DBHelper.ExecuteTable("select * from Mbtopic where Content like '%' || @p0 || '%'", keys);
            }
            // Any types value other than 1 takes this path. GetIDList turns "3,abc, 7" into
            // "3,0,7" before it is spliced into the in list.
            string where = string.IsNullOrEmpty(keys) ? "" : " where UserID in (" + DBHelper.GetIDList(keys) + ")";
            return DBHelper.ExecuteTable("select * from Mbtopic" + where);
        }

        /// <summary>
        /// 用户的微博，themeId为-1时不限话题，types为类型列表
        /// </summary>
        public DataTable Select_User(int userId, int themeId, string types)
        {
            // @p1 is used twice, so the one value turns off the theme filter when it is -1. An
            // empty types string becomes "0", which matches only Types 0.
            return DBHelper.ExecuteTable("select * from Mbtopic where UserID=@p0 and (@p1=-1 or ThemeId=@p1) and Types in (" + DBHelper.GetIDList(types) + ")", userId, themeId);
        }

        public int GetUserIDbyUserName(string userName)
        {
            // Returns 0 when no user has this name, because DataConverter.CLng turns a null scalar
            // into 0.
            return DBHelper.ExecuteScalar("select UserID from Users where UserName=@p0", userName);
        }

        /// <summary>
        /// 设置转发数
        /// </summary>
        public bool GetUpdateSend(int id, string count)
        {
            // count is passed as a string and stored as given into Sendto.
            return DBHelper.ExecuteNonQuery("update Mbtopic set Sendto=@p0 where id=@p1", count, id) > 0;
        }

        public bool DeleteByGroupID(int id)
        {
            return DBHelper.ExecuteNonQuery("delete from Mbtopic where id=@p0", id) > 0;
        }
    }
}
