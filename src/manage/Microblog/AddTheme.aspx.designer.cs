using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class manage_Microblog_AddTheme
{
    protected Label lbltitle;
    protected Literal LTitle;
    protected TextBox txtTheme;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected TextBox txtTitle;
    protected DropDownList ddclass;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected FileUpload FileUpload1;
    protected RadioButtonList rbisUse;
    protected CheckBox cbRecommon;
    protected CheckBox cbHot;
    protected HiddenField hfid;
    protected Button EBtnSubmit;
    protected HtmlForm form1;
}
