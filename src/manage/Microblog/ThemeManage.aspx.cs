/*
 * Admin page that lists microblog themes with search, paging and bulk enable, disable and delete.
 * Bind is the central routine. It reads the page number, search field and key from the posted form
 * or the query string, builds a where clause and loads rows through bmbtheme.Select_con. It then
 * pages the rows into repter and writes pager links that carry page size, search field and key
 * back as query parameters. The event handlers act on the checked repeater rows and then call Bind
 * again. The public Get helpers turn raw class ids, creator ids and use flags into display text.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using EvreTix.Model;
using EvreTix.Common;
using EvreTix.BLL;

public partial class manage_Microblog_ThemeManage : System.Web.UI.Page
{
    /// <summary>
    /// bmbclass backs GetClass, and bmbtheme backs the listing, delete and enable/disable calls.
    /// </summary>
    B_MbClass bmbclass = new B_MbClass();
    B_Admin badmin = new B_Admin();
    B_MbTheme bmbtheme = new B_MbTheme();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request binds here; on postbacks each event handler calls Bind itself
        // after changing data.
        if (!IsPostBack)
        {
            Bind();
        }
    }
    public string GetClass(string classid)
    {
        M_MbClass model = bmbclass.GetSelect(DataConverter.CLng(classid));
        // A null model or a non-positive id falls back to the "no category" text.
        if (model != null && model.id > 0)
        {
            return model.ClassName;
        }
        return "无所属分类";
    }
    public string GetCreater(string creater)
    {
        // Uses the static B_Admin lookup rather than the badmin field; a missing or non-positive
        // admin gives the anonymous label.
        M_AdminInfo model = B_Admin.GetAdminByAdminId(DataConverter.CLng(creater));
        if (model != null && model.AdminId > 0)
        {
            return model.AdminTrueName;
        }
        return "匿名";
    }
    public string GetIsUser(string isUse)
    {
        // Only the exact string "0" means enabled; any other value, including null, shows as
        // disabled, matching GetUpdate(id, 0) and GetUpdate(id, 1) below.
        if (isUse == "0")
        {
            return "启用";
        }
        else
        {
            return "停用";
        }
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    void Bind()
    {
        int currentpage = 0;
        // A posted DropDownList1 value takes precedence over the query string. QueryString lookups
        // are case-insensitive, so the pager links' "Currentpage" parameter is read here.
        if (Request.Form["DropDownList1"] != null)
        {
            currentpage = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            currentpage = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        // The first-page link sends Currentpage=0, which is normalised to page 1 here.
        if (currentpage <= 0)
        {
            currentpage = 1;
        }
        string str = "";

        int sechtablevalue = 0; //搜索的表的值
        string sechkey = ""; //搜索的值
        if (!string.IsNullOrEmpty(Request.Form["souchtable"]) || !string.IsNullOrEmpty(Request.QueryString["souchtable"]))
        {
            // For both search inputs a posted form value wins over the query-string value, so GET
            // pager links keep the search alive.
            sechtablevalue = DataConverter.CLng(string.IsNullOrEmpty(Request.Form["souchtable"]) ? Request.QueryString["souchtable"] : Request.Form["souchtable"]);
        }
        if (!string.IsNullOrEmpty(Request.Form["souchkey"]) || !string.IsNullOrEmpty(Request.QueryString["souchkey"]))
        {
            sechkey = string.IsNullOrEmpty(Request.Form["souchkey"]) ? Request.QueryString["souchkey"] : Request.Form["souchkey"];
        }
        //sqlcon搜索条件拼接
        if (sechtablevalue > 0 && sechkey.Trim() != "")
        {
            // Field 1 is an exact match on ThemeCon with single quotes doubled. Any other positive
            // field filters by numeric Id, e.g. field 2 with key "12" gives "where Id=12".
            if (sechtablevalue == 1)
            {
                str = "where ThemeCon='" + sechkey.Replace("'", "''") + "'";
            }
            else
            {
                str = "where Id=" + DataConverter.CLng(sechkey);
            }
        }
        //sqlcont的值rebind,if 读取列表
        DataTable dt = bmbtheme.Select_con(str, "");
        if (dt != null && dt.Rows.Count > 0)
        {
            // Only one of the two panels is shown: the list when rows exist, the empty message
            // otherwise.
            nocontent.Style["display"] = "none";
            cont.Style["display"] = "";
        }
        else
        {
            nocontent.Style["display"] = "";
            cont.Style["display"] = "none";
        }
        //分页
        if (dt != null)
        {
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dt.DefaultView;
            if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "") //分页链接带的每页条数
            {
                pds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
            }
            // The form page size is applied after the query-string one, so it overrides it; with
            // neither set, PagedDataSource keeps its default of 10.
            if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "") //分页链接带的每页条数
            {
                pds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
            }
            pds.AllowPaging = true;
            pds.CurrentPageIndex = currentpage - 1;
            // When one page holds every row, the index is forced to the first page.
            if (dt != null && pds.PageSize >= dt.Rows.Count)
            {
                pds.CurrentPageIndex = 0;
                currentpage = 1;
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
            //cont绑定
            int TotalPages = pds.PageCount;
            // Example: page 3 of 5 gives previous 2, next 4 and last 5. On the last page next
            // stays at TotalPages and Downpage is disabled; on page 1 previous becomes 0 and
            // Prevpage is disabled.
            int pageupindex = currentpage - 1;
            int pagedownindex = currentpage + 1;
            int Downnum = TotalPages; //尾页的下表

            if (TotalPages <= currentpage)
            {
                pagedownindex = TotalPages;
                Downpage.Enabled = false;
            }
            else
            {
                Downpage.Enabled = true;
            }
            if (pageupindex <= 0)
            {
                pageupindex = 0;
                Prevpage.Enabled = false;
            }
            else
            {
                Prevpage.Enabled = true;
            }
            //cont绑定
            txtPage.Text = pds.PageSize.ToString();
            // The key is URL-encoded so it survives as a query parameter in every pager link.
            string sechkeyParam = HttpUtility.UrlEncode(sechkey);
            Toppage.Text = "<a href=?txtPage=" + txtPage.Text + "&souchtable=" + sechtablevalue.ToString() + "&souchkey=" + sechkeyParam + "&Currentpage=0>首页</a>";
            Prevpage.Text = "<a href=?txtPage=" + txtPage.Text + "&souchtable=" + sechtablevalue.ToString() + "&souchkey=" + sechkeyParam + "&Currentpage=" + pageupindex.ToString() + ">上一页</a>";
            Downpage.Text = "<a href=?txtPage=" + txtPage.Text + "&souchtable=" + sechtablevalue.ToString() + "&souchkey=" + sechkeyParam + "&Currentpage=" + pagedownindex.ToString() + ">下一页</a>";
            Endpage.Text = "<a href=?txtPage=" + txtPage.Text + "&souchtable=" + sechtablevalue.ToString() + "&souchkey=" + sechkeyParam + "&Currentpage=" + Downnum.ToString() + ">尾页</a>";
            PageSize.Text = TotalPages.ToString();
            Nowpage.Text = currentpage.ToString();
            // The dropdown is rebuilt each bind with pages 1..TotalPages, then the entry equal to
            // the current page is selected.
            DropDownList1.Items.Clear();
            for (int i = 1; i <= TotalPages; i++)
            {
                DropDownList1.Items.Add(i.ToString());
            }
            //设置下拉框当前状态
            for (int i = 0; i < DropDownList1.Items.Count; i++)
            {
                if (DropDownList1.Items[i].Value == Nowpage.Text)
                {
                    DropDownList1.SelectedValue = Nowpage.Text;
                    break;
                }
            }

            

        }//list中数据Bind
        // The table is disposed only after the repeater has been bound from it.
        if (dt != null)
        {
            dt.Dispose();
        }
    }

    /// <summary>
    /// 全选
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < repter.Items.Count; i++)
        {
            // Each repeater row is expected to contain a "chkSel" checkbox.
            CheckBox cb = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (CheckSelectAll.Checked)
            {
                cb.Checked = true;
            }
            else
            {
                cb.Checked = false;
            }
        }
    }
    /// <summary>
    /// 搜索
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void souchok_Click(object sender, EventArgs e)
    {
        // An empty key leaves the current list unchanged.
        if (!string.IsNullOrEmpty(souchkey.Text.Trim()))
        {
            Bind();
        }

    }
    /// <summary>
    /// 删除选中
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button1_Click1(object sender, EventArgs e)
    {
        int id = 0;
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            // Checked rows are deleted one by one. The first failure shows an alert and stops the
            // loop, rows already deleted stay deleted, and the list is still rebound.
            CheckBox cb = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (cb.Checked)
            {

                id = DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                bool result = bmbtheme.DeleteByGroupID(id);
                if (!result)
                {
                    Response.Write("<script>alert('删除失败，请重新选择！')</script>");
                    break;
                }
            }
        }
        Bind();
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Bind picks up the new page size from the posted txtPage value.
        this.ViewState["page"] = "1";
        Bind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }
    /// <summary>
    /// 启用
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnIsUse_Click(object sender, EventArgs e)
    {
        int id = 0;
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            CheckBox cb = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (cb.Checked)
            {

                id = DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                // Flag 0 is the enabled state. On the first failure the handler alerts and returns
                // without rebinding, so earlier updates are not reflected until the next bind.
                bool result = bmbtheme.GetUpdate(id, 0);
                if (!result)
                {
                    Response.Write("<script>alert('启用失败，请重新选择！')</script>");
                    return;
                }
            }
        }
        Bind();

    }
    /// <summary>
    /// 停用
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnT_Click(object sender, EventArgs e)
    {

        int id = 0;
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            CheckBox cb = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (cb.Checked)
            {

                id = DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                // Flag 1 is the disabled state; failure handling matches the enable handler.
                bool result = bmbtheme.GetUpdate(id, 1);
                if (!result)
                {
                    Response.Write("<script>alert('停用失败，请重新选择！')</script>");
                    return;
                }
            }
        }
        Bind();
    }
    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        //修改
        if (e.CommandName == "upd")
        {
            // Editing is done on AddTheme.aspx, with the row's command argument passed as id.
            Response.Redirect("AddTheme.aspx?id=" + e.CommandArgument);
        }
        //删除
        else if (e.CommandName == "del")
        {

            // Single-row delete; only on success does it alert and rebind, so a failed delete
            // gives no message.
            bool flag = bmbtheme.DeleteByGroupID(DataConverter.CLng(e.CommandArgument));
            if (flag)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('删除成功!');</script>", false);
                Bind();
            }
        }
    }
}
