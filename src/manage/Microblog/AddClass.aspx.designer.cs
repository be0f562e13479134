using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class manage_Microblog_AddClass
{
    protected Label lbltitle;
    protected Literal LTitle;
    protected TextBox txtTheme;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected DropDownList ddclass;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected HiddenField hfid;
    protected Button EBtnSubmit;
    protected HtmlForm form1;
}
