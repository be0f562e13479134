/*
 * Tests the microblog user pages MbUser and UpdateMbUser. Each test creates a Users row plus a
 * linked Microb row, then checks the listing with its post count, single and bulk enabling and
 * disabling, and search by Users id or by part of a name. It also checks editing certification
 * fields, which are cleared when certification is unchecked. Ids here are Microb ids unless noted,
 * matching what the pages' hfId fields and the id query parameter carry.
 */
using Xunit;

namespace Microblog.Tests
{
    [Collection("site")]
    public class UserTests
    {
        readonly Site site;

        public UserTests(Site site)
        {
            this.site = site;
        }

        /// <summary>Adds a user and its microblog user, and returns the microblog user's id.</summary>
        string AddMbUser(string name)
        {
            return site.Sql("insert into Users (UserName) values ('" + name + "'); insert into Microb (UserId) values (last_insert_rowid()); select last_insert_rowid();");
        }

        [Fact]
        public void MbUser_ListsWithPostsAndEnablesDisables()
        {
            string name = Site.Unique("用户");
            string id = AddMbUser(name), otherId = AddMbUser(Site.Unique("用户"));
            // Joins the Microb row to a VALUES list to insert three posts of Types 0, 1 and 2. The
            // listing below expects a count of 2 from these three.
            site.Sql("insert into Mbtopic (UserID, Types, Content) select UserId, column1, '内容' from Microb, (values (0), (1), (2)) where id=" + id);
            string url = "MbUser.aspx?txtPage=1000";
            string html = site.Get(url);
            // Row text is id, name, post count, certification label, state label, edit link and
            // the toggle button's text, which names the opposite action.
            Assert.Equal(id + " " + name + " 2 未认证 启用 修改 禁用", Site.RowText(html, id));

            // btnDel toggles the row's state, and its text flips with it.
            html = site.Click(url, html, Site.Row(html, id, "btnDel"));
            Assert.Contains(" 禁用 修改 启用", Site.RowText(html, id));
            // Two checked rows are posted in one form. Button1 enables every checked row, and
            // Button2 below disables only the one checked there.
            html = site.Post(url, html, Site.Row(html, id, "chkSel"), "on", Site.Row(html, otherId, "chkSel"), "on", "Button1", "启用选中");
            Assert.Contains(" 启用 修改 禁用", Site.RowText(html, id));
            html = site.Post(url, html, Site.Row(html, id, "chkSel"), "on", "Button2", "禁用选中");
            Assert.Contains(" 禁用 ", Site.RowText(html, id));
            Assert.Contains(" 启用 ", Site.RowText(html, otherId));

            Assert.Contains("value=\"" + name + "\"", site.Click(url, html, Site.Row(html, id, "lbUpd")));
        }

        [Fact]
        public void MbUser_SearchesByIdAndByName()
        {
            string name = Site.Unique("用户");
            string id = AddMbUser(name), otherId = AddMbUser(Site.Unique("用户"));
            string html = site.Get("MbUser.aspx");
            // souchtable "2" matches part of a name: Substring(2) drops the two-character prefix.
            // "1" searches by the Users id read from Microb, not the Microb id.
            string found = site.Post("MbUser.aspx", html, "souchtable", "2", "souchkey", name.Substring(2), "souchok", "搜索");
            Assert.True(Site.HasRow(found, id));
            Assert.False(Site.HasRow(found, otherId));
            found = site.Post("MbUser.aspx", html, "souchtable", "1", "souchkey", site.Sql("select UserId from Microb where id=" + otherId), "souchok", "搜索");
            Assert.True(Site.HasRow(found, otherId));
            Assert.False(Site.HasRow(found, id));
        }

        [Fact]
        public void UpdateMbUser_Edits()
        {
            string name = Site.Unique("用户");
            string url = "UpdateMbUser.aspx?id=" + AddMbUser(name);
            string html = site.Get(url);
            Assert.Contains("value=\"" + name + "\"", html);
            // The checked boxes and texts must land in Certification, Elect, Remark, CRemark,
            // Record and Mbtitle, in that order.
            html = site.Post(url, html, "cen", "on", "txtRemark", "说明", "txtCRemark", "备注", "Elect", "on", "txtRecord", "档案", "txttitle", "标题", "EBtnSubmit", "修改");
            Assert.Contains("修改成功", html);
            Assert.Equal("1|1|说明|备注|档案|标题", site.Sql("select Certification, Elect, Remark, CRemark, Record, Mbtitle from Microb where UserId=(select UserID from Users where UserName='" + name + "')"));
        }

        [Fact]
        public void UpdateMbUser_ClearsRemarksWhenNotCertified()
        {
            string id = AddMbUser(Site.Unique("用户"));
            site.Sql("update Microb set Certification=1, Remark='说明', CRemark='备注' where id=" + id);
            string url = "UpdateMbUser.aspx?id=" + id;
            string html = site.Get(url);
            // A null for cen drops the box from the post, which unchecks it. Both remark columns
            // must then be emptied, printing "0||".
            Assert.Contains("修改成功", site.Post(url, html, "cen", null, "EBtnSubmit", "修改"));
            Assert.Equal("0||", site.Sql("select Certification, Remark, CRemark from Microb where id=" + id));
        }
    }
}
