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
            int id = DataConverter.CLng(Request.QueryString["id"]);
            M_Microb mmircob = bmicrob.GetSelect(id);
            if (mmircob != null && mmircob.id > 0)
            {
                M_UserInfo muser = buser.GetUserByUserID(mmircob.UserId);
                if (muser != null)
                {
                    txtName.Text = muser.UserName;
                }
                cen.Checked = mmircob.Certification == 1 ? true : false;
                Elect.Checked = mmircob.Elect == 1 ? true : false;
                txtRemark.Text = mmircob.Remark;
                txtCRemark.Text = mmircob.CRemark;
                txtRecord.Text = mmircob.Record;
                txttitle.Text = mmircob.Mbtitle;
                rbisUse.Text = mmircob.Start.ToString();
            }
            hfid.Value = id.ToString();
        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        int id=DataConverter.CLng(hfid.Value);
        M_Microb mmircob = bmicrob.GetSelect(id);
        if (mmircob != null && mmircob.id > 0)
        {
            mmircob.Elect = Elect.Checked ? 1 : 0;
            mmircob.Record = txtRecord.Text;
            mmircob.Certification = cen.Checked ? 1 : 0;
            mmircob.Mbtitle = txttitle.Text;
            if (mmircob.Certification == 1)
            {
                mmircob.Remark = txtRemark.Text;
                mmircob.CRemark = txtCRemark.Text;
            }
            else
            {
                mmircob.Remark = "";
                mmircob.CRemark = "";
            }
            bool result = bmicrob.GetUpdate(mmircob);
            if (result)
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改成功！');location.href='MbUser.aspx'</script>");
            }
            else
            {
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('修改失败！');</script>");
            }
        }
    }
}
