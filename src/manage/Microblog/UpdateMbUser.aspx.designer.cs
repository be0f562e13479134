using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class manage_Microblog_UpdateMbUser
{
    protected TextBox txtName;
    protected CheckBox cen;
    protected TextBox txtRemark;
    protected TextBox txtCRemark;
    protected CheckBox Elect;
    protected TextBox txtRecord;
    protected TextBox txttitle;
    protected RadioButtonList rbisUse;
    protected HiddenField hfid;
    protected Button EBtnSubmit;
    protected HtmlForm form1;
}
