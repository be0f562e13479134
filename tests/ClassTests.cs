/*
 * Drives the microblog class pages end to end through the shared Site fixture. Most tests seed
 * MbClass rows directly with SQL, then fetch a page as the admin client and post its form back,
 * either with changed fields or with a simulated LinkButton or AutoPostBack event. They then check
 * both the rendered Repeater rows and the database. Rows are found by the hidden hfId value, so
 * row order never matters. Names come from Site.Unique, so tests sharing one database do not
 * collide.
 */
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// Joining the "site" collection gives this class the one shared Site instance, and xUnit does
    /// not run it in parallel with the other classes in that collection.
    /// </summary>
    [Collection("site")]
    public class ClassTests
    {
        readonly Site site;

        public ClassTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Inserts a class under parentId ("0" for a top-level class) and returns the new id as
        /// sqlite3 prints it. The name is spliced into a quoted SQL literal, so it must not contain
        /// a single quote.
        /// </summary>
        string AddClass(string name, string parentId = "0")
        {
            return site.Sql("insert into MbClass (ClassName, Classid) values ('" + name + "', " + parentId + "); select last_insert_rowid();");
        }

        [Fact]
        public void MircGuide_LinksToThePages()
        {
            string html = site.Get("MircGuide.aspx");
            // The guide page must link to each of these six pages by a relative href.
            foreach (string page in new[] { "ClassManage", "AddClass", "ThemeManage", "AddTheme", "MbUser", "ContentManage" })
            {
                Assert.Contains("href=\"" + page + ".aspx\"", html);
            }
        }

        [Fact]
        public void ClassManage_ListsWithParent_EditsAndDeletes()
        {
            string parent = Site.Unique("父类"), child = Site.Unique("子类"), other = Site.Unique("其他");
            string parentId = AddClass(parent), childId = AddClass(child, parentId), otherId = AddClass(other);
            // txtPage in the query sets rows per page, as the paging test shows with 1. 1000 keeps
            // rows left by other tests on the same page as the seeded ones.
            string url = "ClassManage.aspx?txtPage=1000";
            string html = site.Get(url);
            // Row text is the cells joined by single spaces: id, the class name, the parent's
            // name, then the two link texts.
            Assert.Equal(childId + " " + child + " " + parent + " 修改 删除", Site.RowText(html, childId));
            // A top-level class shows fixed placeholder text in the parent cell instead of a name.
            Assert.Contains(" 无所属分类 ", Site.RowText(html, otherId));

            // Clicking the parent row's lbUpd must load an edit form prefilled with its name.
            string edit = site.Click(url, html, Site.Row(html, parentId, "lbUpd"));
            Assert.Contains("value=\"" + parent + "\"", edit);

            // Only the row whose chkSel is posted as checked is deleted by Button1, so the parent
            // stays listed.
            html = site.Post(url, html, Site.Row(html, childId, "chkSel"), "on", "Button1", "删除选中");
            Assert.False(Site.HasRow(html, childId));
            Assert.True(Site.HasRow(html, parentId));
            html = site.Click(url, html, Site.Row(html, otherId, "lbDel"));
            Assert.False(Site.HasRow(html, otherId));
            // Of the three seeded ids only the parent should remain in the table, so the count is
            // 1.
            Assert.Equal("1", site.Sql("select count(*) from MbClass where id in (" + parentId + "," + childId + "," + otherId + ")"));
        }

        [Fact]
        public void ClassManage_PageDropDownShowsSecondPage()
        {
            AddClass(Site.Unique("分页"));
            AddClass(Site.Unique("分页"));
            // At one row per page, page 2 shows the second-lowest id in the whole table. The two
            // inserts guarantee that row exists.
            string second = site.Sql("select id from MbClass order by id limit 1 offset 1");
            string url = "ClassManage.aspx?txtPage=1";
            string html = site.Get(url);
            Assert.False(Site.HasRow(html, second));
            // The dropdown posts back as an event whose target is DropDownList1, with option "2"
            // selected.
            html = site.Click(url, html, "DropDownList1", "DropDownList1", "2");
            Assert.True(Site.HasRow(html, second));
            // Exactly one hfId field means the page holds exactly one row.
            Assert.Single(Site.Fields(html), f => f.Key.EndsWith("$hfId"));
        }

        [Fact]
        public void AddClass_AddsAndEdits()
        {
            string parentId = AddClass(Site.Unique("父类"));
            string name = Site.Unique("新分类");
            string html = site.Get("AddClass.aspx");
            // ddclass carries the parent id. The new class is then looked up by name and parent to
            // get its id.
            Assert.Contains("添加成功", site.Post("AddClass.aspx", html, "txtTheme", name, "ddclass", parentId, "EBtnSubmit", "添加分类"));
            string id = site.Sql("select id from MbClass where ClassName='" + name + "' and Classid=" + parentId);

            string url = "AddClass.aspx?id=" + id;
            html = site.Get(url);
            Assert.Contains("value=\"" + name + "\"", html);
            // Posting ddclass "0" on the edit URL moves the class to top level. sqlite3 joins
            // columns with "|", so the stored row reads name改|0.
            Assert.Contains("修改成功", site.Post(url, html, "txtTheme", name + "改", "ddclass", "0", "EBtnSubmit", "修改分类"));
            Assert.Equal(name + "改|0", site.Sql("select ClassName, Classid from MbClass where id=" + id));
        }

        [Fact]
        public void NamesAlreadyUsedAreRefused()
        {
            string name = Site.Unique("重名");
            AddClass(name);
            string html = site.Get("AddClass.aspx");
            // A name already in MbClass must be refused and leave the row count at one.
            Assert.Contains("该分类已存在", site.Post("AddClass.aspx", html, "txtTheme", name, "EBtnSubmit", "添加分类"));
            Assert.Equal("1", site.Sql("select count(*) from MbClass where ClassName='" + name + "'"));

            // The same duplicate rule is checked for topics: a ThemeCon seeded straight into
            // MbTheme blocks AddTheme from adding the same text.
            site.Sql("insert into MbTheme (ThemeCon) values ('" + name + "')");
            html = site.Get("AddTheme.aspx");
            Assert.Contains("该话题已存在", site.Post("AddTheme.aspx", html, "txtTheme", name, "EBtnSubmit", "新增话题"));
            Assert.Equal("1", site.Sql("select count(*) from MbTheme where ThemeCon='" + name + "'"));
        }
    }
}
