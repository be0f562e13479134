using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class manage_Microblog_ThemeManage
{
    protected DropDownList souchtable;
    protected TextBox souchkey;
    protected Button souchok;
    protected HtmlGenericControl nocontent;
    protected Repeater repter;
    protected Label Allnum;
    protected Label Toppage;
    protected Label Prevpage;
    protected Label Downpage;
    protected Label Endpage;
    protected Label Nowpage;
    protected Label PageSize;
    protected TextBox txtPage;
    protected DropDownList DropDownList1;
    protected CheckBox CheckSelectAll;
    protected Button Button1;
    protected Button btnIsUse;
    protected Button btnT;
    protected HtmlGenericControl cont;
    protected HtmlForm form1;
}
