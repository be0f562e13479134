/*
 * Adds or edits a microblog topic: its category, enabled state, recommend and hot flags, title and
 * an optional image upload. Every request requires an admin login. On first load the category list
 * is filled and, in edit mode, the topic is loaded and its id is stored in hfid. Submitting first
 * runs getFilePath, which validates and saves any uploaded file and returns a web path, an empty
 * string when nothing was sent, or the "错误" marker. Only when no marker comes back does the
 * handler check for duplicate topic text and then insert or update.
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
using System.IO;
using EvreTix.Components;
using EvreTix.Model;

public partial class manage_Microblog_AddTheme : System.Web.UI.Page
{
    B_MbClass bmbclass = new B_MbClass();
    B_MbTheme bmbtheme = new B_MbTheme();
    B_Admin badmin = new B_Admin();
    protected void Page_Load(object sender, EventArgs e)
    {
        badmin.CheckIsLogin();
        if (!IsPostBack)
        {
            BindClass();
            int Id = DataConverter.CLng(Request.QueryString["id"]);
            if (Id > 0)
            {
                lbltitle.Text = "修改话题";
                LTitle.Text = "修改话题";
                EBtnSubmit.Text = "修改话题";
                M_MbTheme mbt = bmbtheme.GetSelect(Id);
                if (mbt != null && mbt.Id > 0)
                {
                    txtTheme.Text = mbt.ThemeCon;
                    ddclass.SelectedValue = mbt.ClassId.ToString();
                    rbisUse.SelectedValue = mbt.IsUse.ToString();
                    // The checkboxes are inverted against the stored values: 0 means recommended
                    // or hot. A stored 0 shows as checked, and the save handler writes 0 back for
                    // a checked box.
                    cbRecommon.Checked = mbt.Recommon == 0 ? true : false;
                    cbHot.Checked = mbt.Hot == 0 ? true : false;
                    // hfid is only set when the topic is found, so an id that does not resolve
                    // leaves the submit handler without that id.
                    hfid.Value = Id.ToString();
                    txtTitle.Text = mbt.Title;
                }
            }
            else
            {
                lbltitle.Text = "新增话题";
                LTitle.Text = "新增话题";
                EBtnSubmit.Text = "新增话题";
            }
        }
    }
    private void BindClass()
    {
        // The "0" option covers an empty category table. When rows exist, the list is rebuilt with
        // that option kept first.
        ddclass.Items.Add(new ListItem("无所属分类", "0"));
        DataTable dt = bmbclass.Select_All();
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
        if (getFilePath() != "错误")
        {
            int Id = DataConverter.CLng(hfid.Value);
            M_MbTheme mbt = bmbtheme.GetSelect(txtTheme.Text.Trim());
            if (mbt != null && mbt.Id > 0 && mbt.Id != Id)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('该话题已存在,请重新填写')</script>");
                return;
            }
            mbt = new M_MbTheme();
            if (Id > 0)
            {
                // An edit starts from the stored record, so fields the form does not show keep
                // their values: Attention, Creater, CreateTime and TopicNum. A new topic instead
                // gets zero counts, the logged-in admin as creator and the current time.
                mbt = bmbtheme.GetSelect(Id);
            }
            else
            {
                mbt.Attention = 0;
                mbt.Creater = badmin.GetAdminLogin().AdminId;
                mbt.CreateTime = DateTime.Now;
                mbt.TopicNum = 0;
            }
            mbt.ClassId = DataConverter.CLng(ddclass.SelectedValue);
            mbt.Hot = cbHot.Checked ? 0 : 1;
            mbt.IsUse = DataConverter.CLng(rbisUse.SelectedValue);
            // getFilePath is evaluated again at each call, repeating its checks and the save. The
            // image URL is only replaced when a file was sent, so an edit without an upload keeps
            // the existing image.
            if (!string.IsNullOrEmpty(getFilePath()))
            {
                mbt.imgUrl = getFilePath();
            }
            mbt.Recommon = cbRecommon.Checked ? 0 : 1;
            mbt.Title = txtTitle.Text;

            mbt.ThemeCon = txtTheme.Text.Trim();

            if (Id > 0)
            {

                bool updFlag = bmbtheme.GetUpdate(mbt);
                if (updFlag)
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改成功!');location.href='ThemeManage.aspx'</script>");
                }
                else
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改失败!');</script>");
                }
            }
            else
            {
                int insFlag = bmbtheme.GetInsert(mbt);
                if (insFlag > 0)
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加成功!');location.href='ThemeManage.aspx'</script>");
                }
                else
                {
                    ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('添加失败!');</script>");
                }
            }
        }
    }
    /// <summary>
    /// Registers a browser message on each rejection. It returns "/UploadFiles/Microblog/" plus the
    /// file name when the extension is allowed and the size fits, an empty string when nothing was
    /// uploaded, and the "错误" marker when a check or the save fails.
    /// </summary>
    public string getFilePath()
    {
        bool IsFile = false;
        string FilePath = "";
        string _FileExt = "";
        string _UploadPath = Server.MapPath("/UploadFiles/Microblog/");//绝对物理路径
        string ZLAllowExt = SiteConfig.SiteOption.UploadFileExts;
        string[] allowExts = ZLAllowExt.Split('|');
        if (FileUpload1.HasFile)
        {
            _FileExt = Path.GetExtension(FileUpload1.FileName).ToLower();
            FilePath = "/UploadFiles/Microblog/" + FileUpload1.FileName;
            for (int i = 0; i < allowExts.Length; i++)
            {
                // Extensions are compared lower-cased with a leading dot. For example, with an
                // allowed list of jpg|png, a file named a.JPG gives .jpg and matches.
                if (_FileExt == "." + allowExts[i])
                { IsFile = true; }
            }
            // The size check is separate from the extension check. A file over 512,000 bytes
            // returns the marker even when its extension is allowed.
            int MaxFileSize = 1024 * 500; //500KB
            if (FileUpload1.PostedFile.ContentLength > MaxFileSize)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "你的文件过大,单个附件小于 500KB");
                FilePath = "错误";
            }
        }
        if (IsFile == true)
        {
            try
            {
                FileSystemObject.CreateFileFolder(_UploadPath, HttpContext.Current);
                FileUpload1.PostedFile.SaveAs(_UploadPath + FileUpload1.FileName);
            }
            catch (Exception eR)
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "文件不符合,只能上传 " + ZLAllowExt + "类型的附件" + eR.Message);
                FilePath = "错误";
            }
        }
        else
        {

            // Only a non-empty, unmatched extension is reported here. With no upload the extension
            // stays empty and the empty path is returned.
            if (_FileExt != "")
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "该类型文件不能上传或者该文件不可用");
                FilePath = "错误";
            }
        }
        return FilePath;
    }
}
