/*
 * Queries and edits MbTheme rows through DBHelper. It can return a filtered table, return one
 * theme as an M_MbTheme, insert a theme and get its new id, update fields, switch IsUse, or delete
 * a theme.
 */
using System.Data;
using EvreTix.Model;

namespace EvreTix.BLL
{
    public class B_MbTheme
    {
        /// <summary>
        /// 按条件查询，如 where Id=1
        /// </summary>
        public DataTable Select_con(string where, string order)
        {
            // Both arguments are inserted verbatim, so the caller passes whole clauses with their
            // where and order by keywords, or empty strings for none.
            return DBHelper.ExecuteTable("select * from MbTheme " + where + " " + order);
        }

        public M_MbTheme GetSelect(int id)
        {
            return DBHelper.GetModel<M_MbTheme>(DBHelper.ExecuteTable("select * from MbTheme where Id=@p0", id));
        }

        public M_MbTheme GetSelect(string themeCon)
        {
            return DBHelper.GetModel<M_MbTheme>(DBHelper.ExecuteTable("select * from MbTheme where ThemeCon=@p0", themeCon));
        }

        public int GetInsert(M_MbTheme model)
        {
            // Attention, TopicNum, Creater and CreateTime are written only here. The full update
            // below leaves them unchanged.
            return DBHelper.ExecuteScalar("insert into MbTheme (ThemeCon, Title, ClassId, IsUse, Recommon, Hot, Attention, TopicNum, Creater, CreateTime, imgUrl) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10); select last_insert_rowid()",
                model.ThemeCon, model.Title, model.ClassId, model.IsUse, model.Recommon, model.Hot, model.Attention, model.TopicNum, model.Creater, model.CreateTime, model.imgUrl);
        }

        public bool GetUpdate(M_MbTheme model)
        {
            return DBHelper.ExecuteNonQuery("update MbTheme set ThemeCon=@p0, Title=@p1, ClassId=@p2, IsUse=@p3, Recommon=@p4, Hot=@p5, imgUrl=@p6 where Id=@p7",
                model.ThemeCon, model.Title, model.ClassId, model.IsUse, model.Recommon, model.Hot, model.imgUrl, model.Id) > 0;
        }

        /// <summary>
        /// 启用(0)或停用(1)
        /// </summary>
        public bool GetUpdate(int id, int isUse)
        {
            // Returns false when no theme has this id.
            return DBHelper.ExecuteNonQuery("update MbTheme set IsUse=@p0 where Id=@p1", isUse, id) > 0;
        }

        public bool DeleteByGroupID(int id)
        {
            return DBHelper.ExecuteNonQuery("delete from MbTheme where Id=@p0", id) > 0;
        }
    }
}
