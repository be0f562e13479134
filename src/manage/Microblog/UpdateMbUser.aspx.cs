/*
 * Edits the admin-managed settings of one microblog account. On the first load, the account is
 * looked up from the id in the query string and its owner's name and fields are put into the form.
 * The id is kept in a hidden field so the submit handler can reload the stored record and write
 * back only the fields this form edits. When certification is unchecked, the two remark fields are
 * cleared instead of saved. After a successful save, the browser returns to the account list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;
public partial class manage_Microblog_UpdateMbUser : System.Web.UI.Page
{
    B_Microb bmicrob = new B_Microb();
    B_User buser = new B_User();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The hidden field gets this id even when no account is found, so a later submit
            // reloads the record and does nothing if it is still missing.
            int id = DataConverter.CLng(Request.QueryString["id"]);
            M_Microb mmicrob = bmicrob.GetSelect(id);
            if (mmicrob != null && mmicrob.id > 0)
            {
                M_UserInfo muser = buser.GetUserByUserID(mmicrob.UserId);
                if (muser != null)
                {
                    txtName.Text = muser.UserName;
                }
                cen.Checked = mmicrob.Certification == 1 ? true : false;
                Elect.Checked = mmicrob.Elect == 1 ? true : false;
                txtRemark.Text = mmicrob.Remark;
                txtCRemark.Text = mmicrob.CRemark;
                txtRecord.Text = mmicrob.Record;
                txttitle.Text = mmicrob.Mbtitle;
                rbisUse.Text = mmicrob.Start.ToString();
            }
            hfid.Value = id.ToString();
        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        int id=DataConverter.CLng(hfid.Value);
        // Reloads the stored record so any field this form does not edit keeps its saved value on
        // update.
        M_Microb mmicrob = bmicrob.GetSelect(id);
        if (mmicrob != null && mmicrob.id > 0)
        {
            mmicrob.Elect = Elect.Checked ? 1 : 0;
            mmicrob.Record = txtRecord.Text;
            mmicrob.Certification = cen.Checked ? 1 : 0;
            mmicrob.Mbtitle = txttitle.Text;
            // The remarks are saved only for a certified account; unchecking certification erases
            // both of them.
            if (mmicrob.Certification == 1)
            {
                mmicrob.Remark = txtRemark.Text;
                mmicrob.CRemark = txtCRemark.Text;
            }
            else
            {
                mmicrob.Remark = "";
                mmicrob.CRemark = "";
            }
            bool result = bmicrob.GetUpdate(mmicrob);
            if (result)
            {
                // The script block alerts and then navigates to the account list.
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改成功！');location.href='MbUser.aspx'</script>");
            }
            else
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改失败！');</script>");
            }
        }
    }
}
