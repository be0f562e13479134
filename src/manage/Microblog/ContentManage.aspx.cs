/*
 * Lists microblog posts for admins, with search, paging, single and bulk delete, and helpers that
 * turn stored values into display HTML. Bind reads the search type and keywords from the query
 * string, finds matching posts and pages them the same way as the other list pages. The search
 * button only redirects with these values in the URL, so every search runs as a fresh GET. For
 * display, GetCont loads a post and GetShowHtml rewrites its text: @name mentions become links to
 * the author's microblog edit page, and #topic# tags become links to the topic editor. Deleting a
 * single post first lowers the reply/forward counters on the posts it points to.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;
using System.Text.RegularExpressions;
public partial class manage_Microblog_ContentManage : System.Web.UI.Page
{
    /// <summary>
    /// Business objects for users, topics, posts and microblog accounts, shared by the display
    /// helpers and the handlers.
    /// </summary>
    B_User buser = new B_User();
    B_MbTheme bmbtheme = new B_MbTheme();
    B_Mbtopic bmtopic = new B_Mbtopic();
    B_Microb bmic = new B_Microb();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Bind();
        }
    }

    /// <summary>
    /// 获得用户名
    /// </summary>
    public string GetUserName(string userid)
    {
        M_UserInfo muser = buser.GetUserByUserID(DataConverter.CLng(userid));
        // Gives a link to the microblog account editor when the user has an account, the plain
        // user name when the user has none, and the raw id when no user is found.
        if (muser != null)
        {
            M_Microb mmic = bmic.GetSelectUserid(muser.UserID);
            if (mmic != null)
            {
                return "<a href='UpdateMbUser.aspx?id="+mmic.id+"'>" + muser.UserName + "</a>";
            }
            else
            {
                return muser.UserName;
            }
        }
        else
        {
            return userid;
        }
    }
    /// <summary>
    /// 获得话题
    /// </summary>
    public string GetTheme(string thid)
    {
        M_MbTheme mtheme= bmbtheme.GetSelect(DataConverter.CLng(thid));
        if (mtheme != null && mtheme.Id > 0)
        {
            return mtheme.ThemeCon;
        }
        else
        {
            return "无话题";
        }
    } 

    /// <summary>
    /// 获得类型
    /// </summary>
    public string GetTypes(string types)
    {

        // Any value other than "1" or "2", including null, gets the same label as "0".
        if (types == "0")
        {
            return "原创";
        }
        else if (types == "1")
        {
            return "转发";
        }
        else if (types == "2")
        {
            return "对话";
        }
        else
        {
            return "原创";
        }
    }

    /// <summary>
    /// 获得显示的内容
    /// </summary>
    private string GetShowHtml(string content, string id)
    {
        string[] contarr = null;
        string sendto = "";
        string contAll = "";
        
        // Mention rewriting runs only when the text contains "||"; otherwise the text goes
        // straight to the topic-tag pass.
        if (content.IndexOf("||") > -1)
        {
            // Splitting on a single '|' turns each "||" into an empty element, and the loop
            // appends parts without putting the separators back.
            contarr = content.Split(new char[] { '|' });
            if (contarr != null && contarr.Length > 0)
            {
                for (int i = 0; i < contarr.Length; i++)
                {
                    if (!string.IsNullOrEmpty(contarr[i]))
                    {
                        // The pattern uses a full-width colon: "@bob：hi" gives sendto "bob" and
                        // strSend "hi". A part that does not match is returned unchanged, so its
                        // whole trimmed text is used as the user name in the lookup.
                        sendto = Regex.Replace(contarr[i].Trim(), @"^@(.*?)：(.*)", "$1");
                        string strSend = Regex.Replace(contarr[i].Trim(), @"^@(.*?)：(.*)", "$2");

                        int uid = bmtopic.GetUserIDbyUserName(sendto);
                        M_Microb mmic = bmic.GetSelectUserid(uid);
                        int mbid = mmic != null ? mmic.id : 0;

                        // Only a name that resolves to a microblog account is rebuilt as a link;
                        // any other part is appended exactly as stored.
                        if (mbid > 0)
                        {
                            contAll = contAll + "@<a href='UpdateMbUser.aspx?id=" + mbid + "'>" + sendto + "</a>：" + strSend;
                        }
                        else
                        {
                            contAll = contAll + contarr[i];
                        }
                    }
                    else
                    {
                        contAll = contAll + contarr[i];
                    }
                }
            }
            else
            {
                contAll = content;
            }
        }
        else
        {
            contAll = content;
        }


        // After splitting on '#', the odd indexes hold the text between a pair of marks: "a #news#
        // b" gives ["a ", "news", " b"], and "news" is at index 1.
        string[] conarr = contAll.Split(new char[] { '#' });
        string str = "";

        if (conarr != null && conarr.Length > 0)
        {
            for (int n = 0; n < conarr.Length; n++)
            {
                if (n % 2 == 1)
                {
                    // Segments that contain '@' are skipped.
                    if (!string.IsNullOrEmpty(conarr[n].Trim()) && conarr[n].IndexOf("@")<=-1)
                    {
                        // Single quotes are doubled before the text goes into the filter string.
                        DataTable dt = bmbtheme.Select_con(" where ThemeCon='" + conarr[n].Trim().Replace("'", "''") + "'", "");
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            str = "<a href='AddTheme.aspx?id=" + dt.Rows[0]["id"] + "'>" + conarr[n].Trim() + "</a>";
                            // Replaces the first "#text#" in the running text with the same marks
                            // wrapped around a link to the topic's editor.
                            contAll = Regex.Replace(contAll, @"^(.*?)#" + Regex.Escape(conarr[n].Trim()) + "#(.*)", "$1#" + str + "#$2");
                        }
                    }
                }

            }
        }

        return contAll;
    }

    /// <summary>
    /// 获得显示
    /// </summary>
    public string GetCont(string id)
    {
        string str = "";
        // Returns an empty string when the post id does not resolve to a stored post.
        M_Mbtopic mbtopic = bmtopic.GetSelect(DataConverter.CLng(id));
        if (mbtopic != null && mbtopic.id > 0)
        {
            str = GetShowHtml(mbtopic.Content, id);
        }
        return str;
    }
    /// <summary>
    /// 绑定
    /// </summary>
    private void Bind()
    {
        int CurrentPage;
        if (Request.Form["DropDownList1"] != null)
            CurrentPage = DataConverter.CLng(Request.Form["DropDownList1"]);
        else 
            CurrentPage = DataConverter.CLng(Request.QueryString["CurrentPage"]);

        if (CurrentPage <= 0)
            CurrentPage = 1;
        // The search values come only from the query string; the form controls are refilled from
        // them so the search box shows the active filter.
        string types=Request.QueryString["types"];
        string keys=Request.QueryString["keys"];
        this.types.SelectedValue = types;
        this.keys.Text = keys;
        string userids="";
        // Type "0" treats the keywords as a user-name search, and the matching user ids are joined
        // with commas.
        if (types == "0")
        {
            DataTable dtuser=buser.GetName(keys);
            if (dtuser != null && dtuser.Rows.Count > 0)
            {
                foreach (DataRow dr in dtuser.Rows)
                {
                    userids += dr["userid"] + ",";
                }
            }
            // When no user matches, "0" is used as the id list in place of an empty one.
            if(string.IsNullOrEmpty(userids))
            {
                userids = "0";
            }
            // Trims the trailing comma, so users 5 and 9 give "5,9".
            if (!string.IsNullOrEmpty(userids) && userids.Substring(userids.Length - 1, 1) == ",")
            {
                userids = userids.Substring(0, userids.Length - 1);
            }
        }
        else
        {
            // For any other type, the keywords are passed on as they are.
            userids = keys;
        }
        DataTable dt = bmtopic.GetSelectByUidOrCont(userids, DataConverter.CLng(types));
        if (dt!=null && dt.Rows.Count > 0)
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
            // The keywords and type are URL-encoded into every pager link, so paging keeps the
            // current search.
            string keysParam = HttpUtility.UrlEncode(keys);
            string typesParam = HttpUtility.UrlEncode(types);
            Toppage.Text = "<a href=?txtPage=" + txtPage.Text + "&keys=" + keysParam + "&types=" + typesParam + "&Currentpage=0>首页</a>";
            Prevpage.Text = "<a href=?txtPage=" + txtPage.Text + "&keys=" + keysParam + "&types=" + typesParam + "&Currentpage=" + prev + ">上一页</a>";
            Downpage.Text = "<a href=?txtPage=" + txtPage.Text + "&keys=" + keysParam + "&types=" + typesParam + "&Currentpage=" + next + ">下一页</a>";
            Endpage.Text = "<a href=?txtPage=" + txtPage.Text + "&keys=" + keysParam + "&types=" + typesParam + "&Currentpage=" + last + ">尾页</a>";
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
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Only rebinds; the posted page size is read inside Bind.
        ViewState["page"] = "1";
        Bind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }


    /// <summary>
    /// 全选
    /// </summary>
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


    /// <summary>
    /// 删除
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        int ID = 0;
        // Deletes the checked rows by their hidden ids and stops at the first failure. Unlike the
        // single delete below, it does not adjust the counters on related posts.
        for (int i = 0; i <= repter.Items.Count - 1; i++)
        {
            CheckBox chk = (CheckBox)repter.Items[i].FindControl("chkSel");
            if (chk.Checked == true)
            {
                ID = DataConverter.CLng((repter.Items[i].FindControl("hfId") as HiddenField).Value);
                bool result = bmtopic.DeleteByGroupID(ID);
                if (result == false)
                {
                    Response.Write("<script>alert('删除失败，请重新选择！')</script>");
                    break;
                }
            }
        }
        Bind();
    }

    /// <summary>
    /// 删除
    /// </summary>
    protected void repter_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "del")
        {
            int Did = DataConverter.CLng(e.CommandArgument);

            M_Mbtopic mbtopic = bmtopic.GetSelect(Did);
            if (mbtopic != null && mbtopic.id > 0)
            {
                // The reply/forward counter of the post referenced by ForId is lowered by one and
                // never goes below zero: 3 becomes 2, and 0 stays 0.
                if (mbtopic.ForId > 0)
                {
                    int num = GetSendTo(mbtopic.ForId);
                    if (num > 0)
                    {
                        num--;
                    }
                    bmtopic.GetUpdateSend(mbtopic.ForId, num.ToString());
                }
                // The post referenced by ForwardTID is adjusted as well, but only when it is a
                // different post, so one target is never decremented twice.
                if (mbtopic.ForwardTID > 0 && mbtopic.ForwardTID != mbtopic.ForId)
                {
                    int num2 = GetSendTo(mbtopic.ForwardTID);
                    if (num2 > 0)
                    {
                        num2--;
                    }
                    bmtopic.GetUpdateSend(mbtopic.ForwardTID, num2.ToString());
                }
            }

            // A success alert and a rebind happen only when the delete succeeds.
            bool result = bmtopic.DeleteByGroupID(Did);
            if (result)
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('删除成功！');</script>");
                Bind();
            }
        }
    }
    protected void souchok_Click(object sender, EventArgs e)
    {
        // Carries the current page size and page through the redirect, and adds the new keywords
        // and type, so Bind on the next request applies the search.
        Response.Redirect("ContentManage.aspx?txtPage=" + Request.QueryString["txtPage"] + "&keys=" + HttpUtility.UrlEncode(keys.Text) + "&types=" + types.SelectedValue + "&Currentpage=" + Request.QueryString["Currentpage"]);
    }

    private int GetSendTo(int id)
    {
        // Returns 0 when the post is not found, so the caller's decrement is skipped.
        M_Mbtopic mbtopic = bmtopic.GetSelect(id);
        if (mbtopic != null && mbtopic.id > 0)
        {
            return mbtopic.Sendto;
        }
        else
        {
            return 0;
        }
    }
}
