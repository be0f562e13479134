using System.Data;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// Reads and updates Microb rows, one per user account setting. Rows can be read as a table or
    /// as one M_Microb, and can be updated in full or by toggling Start only.
    /// </summary>
    public class B_Microb
    {
        /// <summary>
        /// 按用户ID列表查询，空为全部
        /// </summary>
        public DataTable Select_u(string userIds)
        {
            // An empty list gives every row. Otherwise each entry is turned into an integer first.
            string where = string.IsNullOrEmpty(userIds) ? "" : " where UserId in (" + DBHelper.GetIDList(userIds) + ")";
            return DBHelper.ExecuteTable("select * from Microb" + where);
        }

        public M_Microb GetSelect(int id)
        {
            return DBHelper.GetModel<M_Microb>(DBHelper.ExecuteTable("select * from Microb where id=@p0", id));
        }

        public M_Microb GetSelectUserid(int userId)
        {
            // If several rows share this UserId, only the first returned row is mapped.
            return DBHelper.GetModel<M_Microb>(DBHelper.ExecuteTable("select * from Microb where UserId=@p0", userId));
        }

        public bool GetUpdate(M_Microb model)
        {
            // UserId is not written, so the row stays tied to the same user.
            return DBHelper.ExecuteNonQuery("update Microb set Start=@p0, Certification=@p1, Elect=@p2, Remark=@p3, CRemark=@p4, Record=@p5, Mbtitle=@p6 where id=@p7",
                model.Start, model.Certification, model.Elect, model.Remark, model.CRemark, model.Record, model.Mbtitle, model.id) > 0;
        }

        /// <summary>
        /// 启用(1)或禁用(0)
        /// </summary>
        public bool GetUpdate(int id, int start)
        {
            return DBHelper.ExecuteNonQuery("update Microb set Start=@p0 where id=@p1", start, id) > 0;
        }
    }
}
