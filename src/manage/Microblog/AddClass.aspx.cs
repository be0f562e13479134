/*
 * Adds or edits a microblog category and picks its parent category from a drop-down. On first load
 * the drop-down is filled. When the query string carries an id above zero, the captions switch to
 * edit mode and that record is loaded. The id is kept in hfid so the submit postback knows which
 * mode it is in. Submitting rejects a name already held by another record, then inserts or updates
 * and redirects to ClassManage.aspx on success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;

public partial class manage_Microblog_AddClass : System.Web.UI.Page
{
    B_MbClass bmclass = new B_MbClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        int Id = DataConverter.CLng(Request.QueryString["id"]);
        if (!IsPostBack)
        {
            // This must run before the stored parent id is selected below, because SelectedValue
            // can only point at an item already in the list.
            BindClass();
            if (Id > 0)
            {
                lbltitle.Text = "修改分类";
                LTitle.Text = "修改分类";
                EBtnSubmit.Text = "修改分类";
                M_MbClass mbc = bmclass.GetSelect(Id);
                if (mbc != null && mbc.id > 0)
                {
                    txtTheme.Text = mbc.ClassName;
                    ddclass.SelectedValue = mbc.Classid.ToString();
                }
            }
            else
            {
                lbltitle.Text = "添加分类";
                LTitle.Text = "添加分类";
                EBtnSubmit.Text = "添加分类";
            }
            // This is set in both modes, so hfid holds 0 when adding and the submit handler takes
            // the insert path.
            hfid.Value = Id.ToString();
        }
    }
    private void BindClass()
    {
        // The "0" no-parent option is added first, so it exists even when Select_All returns
        // nothing. When rows exist, the list is cleared and rebuilt with that option still first.
        ddclass.Items.Add(new ListItem("无所属分类", "0"));
        DataTable dt = bmclass.Select_All();
        if (dt != null && dt.Rows.Count > 0)
        {
            ddclass.Items.Clear();
            ddclass.Items.Add(new ListItem("无所属分类", "0"));
            foreach (DataRow dr in dt.Rows)
            {
                ListItem li = new ListItem();
                li.Text = dr["ClassName"].ToString();
                li.Value = dr["id"].ToString();
                ddclass.Items.Add(li);
            }
        }
        if (dt != null) { dt.Dispose(); }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        int Id = DataConverter.CLng(hfid.Value);
        M_MbClass mbc = bmclass.GetSelect(txtTheme.Text.Trim());
        // A record with the same trimmed name blocks saving unless it is the one being edited, so
        // keeping a category's own name during an edit is accepted.
        if (mbc != null && mbc.id > 0 && mbc.id != Id)
        {
            ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('该分类已存在，请重新填写');</script>");
            return;
        }
        // A fresh model is built from the form alone. With id 0 it is inserted; otherwise the
        // update writes the name and parent for that id.
        mbc = new M_MbClass();
        mbc.id = Id;
        mbc.ClassName = txtTheme.Text.Trim();
        mbc.Classid = DataConverter.CLng(ddclass.SelectedValue);
        if (Id > 0)
        {
            bool updFlag = bmclass.GetUpdate(mbc);
            if (updFlag)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改成功!');location.href='ClassManage.aspx'</script>");
            }
            else
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改失败!');</script>");
            }
        }
        else
        {
            int insFlag = bmclass.GetInsert(mbc);
            if (insFlag > 0)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加成功!');location.href='ClassManage.aspx'</script>");
            }
            else
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加失败!');</script>");
            }
        }
    }
}
