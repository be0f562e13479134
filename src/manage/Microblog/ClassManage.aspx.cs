/*
 * Shows a paged list of microblog categories and lets an admin delete them, one by one or by
 * checkbox selection, or open one for editing. Bind loads every category, toggles between the
 * empty-state panel and the list, and slices the rows with a PagedDataSource. The page number and
 * page size come from the query string or the posted form, and Bind rebuilds the first, previous,
 * next and last links and the page drop-down from them. Every delete path calls Bind again, so the
 * list, total count and pager always reflect the rows left after the change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;
public partial class manage_Microblog_ClassManage : System.Web.UI.Page
{

    /// <summary>
    /// Category business object shared by the binding, lookup and delete handlers of this page.
    /// </summary>
    B_MbClass bmclass = new B_MbClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks keep the repeater from view state; handlers that change data call Bind
        // themselves.
        if (!IsPostBack)
        {
            Bind();
        }
    }

    /// <summary>
    /// 绑定
    /// </summary>
    private void Bind()
    {

        int CurrentPage;
        // A posted drop-down value wins over the query string, so a page picked from the list
        // overrides the page in the current URL.
        if (Request.Form["DropDownList1"] != null)
            CurrentPage = DataConverter.CLng(Request.Form["DropDownList1"]);
        else
            CurrentPage = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        // The first-page link sends Currentpage=0, which lands here and becomes page 1.
        if (CurrentPage <= 0)
            CurrentPage = 1;
        DataTable dt = bmclass.Select_All();
        // A null or empty table shows the no-content panel and hides the list container.
        if (dt != null && dt.Rows.Count > 0)
        {
            nocontent.Style["display"] = "none";
            cont.Style["display"] = "";
        }
        else
        {
            nocontent.Style["display"] = "";
            cont.Style["display"] = "none";
        }
        if (dt != null)
        {
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dt.DefaultView;
            if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "")
                pds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
            // The posted text box is read after the query string, so a page size typed on a
            // postback replaces the one in the link.
            if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "")
                pds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
            pds.AllowPaging = true;
            pds.CurrentPageIndex = CurrentPage - 1;
            // When a single page holds every row, any requested page index is reset to the first
            // page.
            if (dt != null && pds.PageSize >= dt.Rows.Count)
            {
                pds.CurrentPageIndex = 0;
                CurrentPage = 1;
            }
            repter.DataSource = pds;
            repter.DataBind();
            if (dt != null && dt.Rows.Count > 0)
            {
                Allnum.Text = dt.Rows.Count.ToString();
            }
            else
            {
                Allnum.Text = "0";
            }
            int pagecount = pds.PageCount;
            int prev = CurrentPage - 1;
            int next = CurrentPage + 1;
            int last = pagecount;
            // Example: 25 rows at page size 10 give 3 pages; on page 3, next stays 3 and the next
            // link is disabled.
            if (pagecount <= CurrentPage)
            {
                next = pagecount;
                Downpage.Enabled = false;
            }
            else
            {
                Downpage.Enabled = true;
            }
            // On page 1, prev becomes 0 and the previous link is disabled; if followed, 0 is
            // turned back into page 1 by the clamp above.
            if (prev <= 0)
            {
                prev = 0;
                Prevpage.Enabled = false;
            }
            else
            {
                Prevpage.Enabled = true;
            }
            txtPage.Text = pds.PageSize.ToString();
            // Each link carries the page size, so paging keeps the size chosen in the text box.
            Toppage.Text = "<a href=?txtPage=" + txtPage.Text + "&Currentpage=0>首页</a>";
            Prevpage.Text = "<a href=?txtPage=" + txtPage.Text + "&Currentpage=" + prev + ">上一页</a>";
            Downpage.Text = "<a href=?txtPage=" + txtPage.Text + "&Currentpage=" + next + ">下一页</a>";
            Endpage.Text = "<a href=?txtPage=" + txtPage.Text + "&Currentpage=" + last + ">尾页</a>";
            PageSize.Text = pagecount.ToString();
            Nowpage.Text = CurrentPage.ToString();
            DropDownList1.Items.Clear();
            for (int i = 1; i <= pagecount; i++)
            {
                DropDownList1.Items.Add(i.ToString());

            }
            // Selects the drop-down entry that matches the page actually shown after clamping.
            for (int i = 0; i < DropDownList1.Items.Count; i++)
            {
                if (DropDownList1.Items[i].Value == Nowpage.Text)
                {
                    DropDownList1.SelectedValue = Nowpage.Text;
                    break;
                }
            }
        }
        if (dt != null)
            dt.Dispose();
    }

    /// <summary>
    /// 获得分类
    /// </summary>
    public string GetClass(string classid)
    {
        // Falls back to a fixed no-category text when the lookup returns nothing or a record whose
        // id is not positive.
        M_MbClass mbclass=bmclass.GetSelect(DataConverter.CLng(classid));
        if (mbclass != null && mbclass.id > 0)
        {
            return mbclass.ClassName;
        }
        else
        {
            return "无所属分类";
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        int ID = 0;
        // Deletes the checked rows in order, using each row's hidden id, and stops at the first
        // failed delete, so later checked rows are left in place.
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            CheckBox chk = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (chk.Checked == true)
            {
                ID = DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                bool result = bmclass.DeleteByGroupID(ID);
                if (result == false)
                {
                    Response.Write("<script>alert('删除失败，请重新选择！')</script>");
                    break;
                }
            }
        }
        // Rebinds even after a failure, so rows deleted before the failure drop out of the list.
        Bind();
    }
    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < repter.Items.Count; i++)
        {
            CheckBox ckB = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (CheckSelectAll.Checked)
                ckB.Checked = true;
            else
                ckB.Checked = false;
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Only rebinds; the page size posted from the text box is picked up inside Bind.
        ViewState["page"] = "1";
        Bind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }
    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "upd")
        {
            // Response.Redirect with one argument ends the request, so the delete branch below is
            // not reached for an edit command.
            Response.Redirect("AddClass.aspx?id=" + e.CommandArgument);
        }
        if (e.CommandName == "del")
        {
            // A success alert and a rebind happen only when the delete succeeds; a failure leaves
            // the page unchanged.
            bool result = bmclass.DeleteByGroupID(DataConverter.CLng(e.CommandArgument));
            if (result)
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('删除成功！');</script>");
                Bind();
            }
        }
    }
}
