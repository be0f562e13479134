/*
 * Reads and writes rows of the MbClass table through DBHelper. Lookups return null when no row
 * matches.
 */
using System.Data;
using EvreTix.Model;

namespace EvreTix.BLL
{
    public class B_MbClass
    {
        public DataTable Select_All()
        {
            return DBHelper.ExecuteTable("select * from MbClass order by id");
        }

        public M_MbClass GetSelect(int id)
        {
            return DBHelper.GetModel<M_MbClass>(DBHelper.ExecuteTable("select * from MbClass where id=@p0", id));
        }

        public M_MbClass GetSelect(string className)
        {
            return DBHelper.GetModel<M_MbClass>(DBHelper.ExecuteTable("select * from MbClass where ClassName=@p0", className));
        }

        public int GetInsert(M_MbClass model)
        {
            // Both statements run on one connection, so last_insert_rowid returns the id of this
            // insert, which becomes the return value.
            return DBHelper.ExecuteScalar("insert into MbClass (ClassName, Classid) values (@p0, @p1); select last_insert_rowid()", model.ClassName, model.Classid);
        }

        public bool GetUpdate(M_MbClass model)
        {
            // Returns false when no row has model.id, so the caller can tell that the class was
            // missing.
            return DBHelper.ExecuteNonQuery("update MbClass set ClassName=@p0, Classid=@p1 where id=@p2", model.ClassName, model.Classid, model.id) > 0;
        }

        public bool DeleteByGroupID(int id)
        {
            return DBHelper.ExecuteNonQuery("delete from MbClass where id=@p0", id) > 0;
        }
    }
}
