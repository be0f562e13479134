/*
 * Lists microblog users in a Repeater with search, paging and enable or disable actions. Bind does
 * all the work and every action handler rebinds through it. It reads the search type, key, page
 * number and page size from either the query string or the posted form, turns the search into a
 * comma-separated user id list, gets the rows from Select_u and rebuilds the pager. The pager
 * links carry the resolved id list as stype=3, so later pages keep the same filter without
 * repeating a name search. Public helpers turn row values into display text.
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
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;

public partial class manage_Microblog_MbUser : System.Web.UI.Page
{
    B_User buser = new B_User();
    B_Microb bmicro = new B_Microb();
    B_Mbtopic bmbtopic = new B_Mbtopic();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind();
        }
    }
    /// <summary>
    /// 通过ID获取用户名
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetUserName(string userid)
    {
        // An empty string is returned when the id does not resolve to a user.
        M_UserInfo mu = buser.GetUserByUserID(DataConverter.CLng(userid));
        if (mu != null && mu.UserID > 0)
        {
            return mu.UserName;
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// 获取话题数
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetTopNum(string userid)
    {
        // The count is the number of rows Select_User returns for this user with the arguments -1
        // and "0,1". A null table counts as 0.
        DataTable dt = bmbtopic.Select_User(DataConverter.CLng(userid), -1, "0,1");
        if (dt != null)
        {
            return dt.Rows.Count.ToString();
        }
        

        else
            return "0";
    }


    /// <summary>
    /// 是否认证
    /// </summary>
    /// <param name="Certification"></param>
    /// <returns></returns>
    public string isCertification(string Certification)
    {
        // Only the exact string "0" reads as unverified; any other value, null included, shows as
        // verified.
        if (Certification == "0")
        { return "未认证"; }
        else
        { return "已认证"; }
    }
    public string isStart(string start)
    {
        // Only "1" shows as enabled, which matches the Start value the toggle below writes when
        // enabling.
        if (start == "1")
        { return "启用"; }
        else
        { return "禁用"; }
    }
    /// <summary>
    /// 绑定用户
    /// </summary>
    private void Bind()
    {
        int Currentpage;
        // A page picked in DropDownList1 is posted with the form and wins over the CurrentPage
        // query value. Anything that converts to 0 or less falls back to page 1, which also turns
        // the first-page link's Currentpage=0 into page 1.
        if (Request.Form["DropDownList1"] != null)
        {
            Currentpage = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            Currentpage = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }
        if (Currentpage <= 0)
        {
            Currentpage = 1;
        }
        // Query-string values come from the pager links and take precedence over the search fields
        // posted by souchok.
        string TblName = string.IsNullOrEmpty(Request.QueryString["stype"]) ? Request.Form["souchtable"] : Request.QueryString["stype"];
        string skey = string.IsNullOrEmpty(Request.QueryString["skey"]) ? Request.Form["souchkey"] : Request.QueryString["skey"];
        string userid = "";

        if (TblName == "2")//用户名
        {
            DataTable dt1 = buser.GetName(skey);
            if (dt1 != null && dt1.Rows.Count > 0)
            {
                foreach (DataRow dr in dt1.Rows)
                {
                    // Each matching user adds its id and a comma, so users 5 and 9 give "5,9,".
                    // The trailing comma is cut below, leaving "5,9", and no match becomes "0".
                    userid += dr["userid"] + ",";
                }
            }
            if (string.IsNullOrEmpty(userid))
            {
                userid = "0";
            }
            if (!string.IsNullOrEmpty(userid) && userid.Substring(userid.Length - 1, 1) == ",")
            {
                userid = userid.Substring(0, userid.Length - 1);
            }
        }
        else if (TblName == "1")//用户ID
        {
            // The id key is passed through DataConverter.CLng, so only its numeric result reaches
            // Select_u. An empty key leaves the list as an empty string.
            userid = (!string.IsNullOrEmpty(skey)) ? DataConverter.CLng(skey).ToString() : "";
        }
        else if (TblName == "3")//全选
        {
            // Type 3 is what the pager links send. The key is reused only when it contains just
            // digits and commas; otherwise it is replaced by "0".
            userid = System.Text.RegularExpressions.Regex.IsMatch(skey ?? "", "^[0-9,]*$") ? skey : "0";
        }
        else
        {
            userid = "";
        }
        DataTable dt = bmicro.Select_u(userid);
        if (dt != null && dt.Rows.Count > 0)
        {
            // The empty-state block and the list container are toggled in opposite ways based on
            // whether any rows came back.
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
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = dt.DefaultView;
            if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "")
            {
                objPds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
            }
            // The posted txtPage box is applied after the query value, so a size typed on the page
            // overrides the one in the link. Without either, PagedDataSource keeps its default
            // size of 10.
            if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "")
            {
                objPds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
            }
            objPds.AllowPaging = true;
            objPds.CurrentPageIndex = Currentpage - 1;
            // When one page holds all rows, the index is forced to the first page, so a stale page
            // number from a link cannot point past the data.
            if (dt != null && objPds.PageSize >= dt.Rows.Count)
            {
                objPds.CurrentPageIndex = 0;
                Currentpage = 1;
            }
            repter.DataSource = objPds;
            repter.DataBind();
            if (dt != null && dt.Rows.Count > 0)
            {
                Allnum.Text = dt.Rows.Count.ToString();
            }
            else
            {
                Allnum.Text = "0";
            }
            // Worked example: 25 rows at size 10 on page 3 give 3 pages, so next is disabled and
            // points at 3 while previous points at 2. On page 1, previous becomes 0 and is
            // disabled.
            int TotalPageCount = objPds.PageCount;
            int CurrentPagePrev = Currentpage - 1;
            int CurrentPageDown = Currentpage + 1;
            if (TotalPageCount <= Currentpage)
            {
                CurrentPageDown = TotalPageCount;
                Downpage.Enabled = false;
            }
            else
                Downpage.Enabled = true;


            if (CurrentPagePrev <= 0)
            {
                CurrentPagePrev = 0;
                Prevpage.Enabled = false;
            }
            else
                Prevpage.Enabled = true;



            txtPage.Text = objPds.PageSize.ToString();


            // Each link repeats the page size and the resolved id list as stype=3, so navigation
            // keeps the current filter.
            Toppage.Text = "<a href=?txtPage=" + txtPage.Text + "&stype=3&skey=" + userid + "&Currentpage=0>首页</a>";
            Prevpage.Text = "<a href=?txtPage=" + txtPage.Text + "&stype=3&skey=" + userid + "&Currentpage=" + CurrentPagePrev + ">上一页</a>";
            Downpage.Text = "<a href=?txtPage=" + txtPage.Text + "&stype=3&skey=" + userid + "&Currentpage=" + CurrentPageDown + ">下一页</a>";
            Endpage.Text = "<a href=?txtPage=" + txtPage.Text + "&stype=3&skey=" + userid + "&Currentpage=" + TotalPageCount + ">尾页</a>";
            PageSize.Text = TotalPageCount.ToString();
            Nowpage.Text = Currentpage.ToString();
            DropDownList1.Items.Clear();
            // The page list is refilled with 1 through TotalPageCount, and the current page is
            // selected when it is present.
            for (int i = 1; i <= TotalPageCount; i++)
            {
                DropDownList1.Items.Add(i.ToString());
            }
            for (int i = 0; i < DropDownList1.Items.Count; i++)
            {
                if (DropDownList1.Items[i].Value == Nowpage.Text)
                {
                    DropDownList1.SelectedValue = Nowpage.Text;
                    break;
                }
            }
        }
        if (dt != null) { dt.Dispose(); }
    }
    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "upd")
        {
            Response.Redirect("UpdateMbUser.aspx?id=" + e.CommandArgument);
        }
        // The "del" command only toggles Start between 0 and 1 and saves the record. The alert
        // wording names the new state, and the list is rebound either way so the row buttons get
        // fresh labels.
        if (e.CommandName == "del")
        {
            M_Microb mm = bmicro.GetSelect(DataConverter.CLng(e.CommandArgument));
            if (mm != null && mm.id > 0)
            {
                string strStart = "";
                if (mm.Start == 0)
                {
                    mm.Start = 1;
                    strStart = "启用";
                }
                else
                {
                    mm.Start = 0;
                    strStart = "禁用";

                }
                bool updFlag = bmicro.GetUpdate(mm);
                if (updFlag)
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('" + strStart + "成功！')</script>");
                    Bind();
                }
                else
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('" + strStart + "失败！')</script>");
                    Bind();
                }
            }
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Rebinding reads the new page size from the posted txtPage box.
        ViewState["page"] = "1";
        Bind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }
    protected void Button1_Click1(object sender, EventArgs e)
    {
        int id = 0;
        for (int k = 0; k <= repter.Items.Count - 1; k++)
        {
            CheckBox c = (CheckBox)repter.Items[k].FindControl("chkSel");
            // Each checked row's id comes from its hfId field and is passed with 1, the value the
            // toggle writes for enabling. The loop stops at the first failed update, and the list
            // is rebound afterwards.
            if (c.Checked)
            {
                id = DataConverter.CLng(((HiddenField)repter.Items[k].FindControl("hfId")).Value);
                bool updFlag = bmicro.GetUpdate(id, 1);
                if (!updFlag)
                {
                    Response.Write("<script>alert('启用失败，请重新选择！')</script>");
                    break;
                }
            }

        }
        Bind();
    }
    protected void CheckSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        // Every row checkbox takes the header checkbox's state. Nothing is saved until Button1 or
        // Button2 runs.
        for (int i = 0; i < repter.Items.Count; i++)
        {
            CheckBox c = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (CheckSelectAll.Checked)
            {
                c.Checked = true;
            }
            else
            {
                c.Checked = false;
            }
        }
    }
    protected void souchok_Click(object sender, EventArgs e)
    {
        Bind();
    }
    protected void repter_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            HiddenField hf = e.Item.FindControl("hfId") as HiddenField;
            LinkButton lbu = e.Item.FindControl("btnDel") as LinkButton;
            int mbid = DataConverter.CLng(hf.Value);
            // Each row loads its record again by the id in hfId to label btnDel. An enabled user
            // (Start 1) is offered 禁用 with a warning confirm; any other state is offered 启用.
            M_Microb mm = bmicro.GetSelect(mbid);
            if (mm != null && mm.id > 0)
            {
                if (mm.Start == 1)
                {
                    lbu.Text = "禁用";
                    lbu.OnClientClick = "return confirm('禁用后,该用户无法进入微博，确定禁用？')";
                }
                else
                {
                    lbu.Text = "启用";
                    lbu.OnClientClick = "return confirm('确定启用？')";
                }
            }

        }
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        int id = 0;
        for (int k = 0; k <= repter.Items.Count - 1; k++)
        {
            CheckBox c = (CheckBox)repter.Items[k].FindControl("chkSel");
            // This is the same loop as Button1_Click1 but passes 0, the value the toggle writes
            // for disabling.
            if (c.Checked)
            {
                id = DataConverter.CLng(((HiddenField)repter.Items[k].FindControl("hfId")).Value);
                bool updFlag = bmicro.GetUpdate(id, 0);
                if (!updFlag)
                {
                    Response.Write("<script>alert('禁用失败，请重新选择！')</script>");
                    break;
                }
            }

        }
        Bind();
    }
}
