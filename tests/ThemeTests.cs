/*
 * Tests the topic pages ThemeManage and AddTheme against the shared site. Topics are seeded
 * straight into MbTheme, and the list is checked for row text, disabling and enabling checked
 * rows, editing, deleting, and searching by text or by id. AddTheme is checked for creating a
 * topic with an uploaded picture saved under UploadFiles/Microblog in the site copy, and for
 * editing a topic. It must also refuse a .txt upload and answer anonymous requests with a Basic
 * authentication challenge.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Microblog.Tests
{
    [Collection("site")]
    public class ThemeTests
    {
        readonly Site site;

        public ThemeTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Inserts a topic with a fixed title and Creater 1 and returns its id. classId "0" leaves
        /// it without a class.
        /// </summary>
        string AddTheme(string text, string classId = "0")
        {
            return site.Sql("insert into MbTheme (ThemeCon, Title, ClassId, Creater) values ('" + text + "', '标题', " + classId + ", 1); select last_insert_rowid();");
        }

        [Fact]
        public void ThemeManage_ListsEnablesDisablesAndDeletes()
        {
            string className = Site.Unique("分类");
            string classId = site.Sql("insert into MbClass (ClassName) values ('" + className + "'); select last_insert_rowid();");
            string text = Site.Unique("话题");
            string id = AddTheme(text, classId), otherId = AddTheme(Site.Unique("话题"));
            string url = "ThemeManage.aspx?txtPage=1000";
            string html = site.Get(url);
            // Row text is id, topic text, title, class name, the label shown for Creater 1, the
            // state label and the two link texts.
            Assert.Equal(id + " " + text + " 标题 " + className + " 管理员 启用 修改 删除", Site.RowText(html, id));

            // btnT disables and btnIsUse enables only the rows posted as checked. The other row,
            // never checked, keeps its enabled label.
            html = site.Post(url, html, Site.Row(html, id, "chkSel"), "on", "btnT", "停用选中");
            Assert.Contains(" 停用 ", Site.RowText(html, id));
            Assert.Contains(" 启用 ", Site.RowText(html, otherId));
            html = site.Post(url, html, Site.Row(html, id, "chkSel"), "on", "btnIsUse", "启用选中");
            Assert.Contains(" 启用 ", Site.RowText(html, id));

            // The lbUpd click must load the edit form prefilled with the topic text.
            Assert.Contains("value=\"" + text + "\"", site.Click(url, html, Site.Row(html, id, "lbUpd")));
            html = site.Post(url, html, Site.Row(html, id, "chkSel"), "on", "Button1", "删除选中");
            Assert.False(Site.HasRow(html, id));
            html = site.Click(url, html, Site.Row(html, otherId, "lbDel"));
            Assert.False(Site.HasRow(html, otherId));
        }

        [Fact]
        public void ThemeManage_SearchesByTextAndById()
        {
            string text = Site.Unique("话题");
            string id = AddTheme(text), otherId = AddTheme(text + "长");
            string html = site.Get("ThemeManage.aspx");
            // souchtable "1" searches the text and must not return otherId, whose text merely
            // starts with the key. "2" searches by id.
            string found = site.Post("ThemeManage.aspx", html, "souchtable", "1", "souchkey", text, "souchok", "搜索");
            Assert.True(Site.HasRow(found, id));
            Assert.False(Site.HasRow(found, otherId));
            found = site.Post("ThemeManage.aspx", html, "souchtable", "2", "souchkey", otherId, "souchok", "搜索");
            Assert.True(Site.HasRow(found, otherId));
            Assert.False(Site.HasRow(found, id));
        }

        [Fact]
        public void AddTheme_AddsWithPictureAndEdits()
        {
            string text = Site.Unique("话题"), file = Site.Unique("pic") + ".png";
            string html = site.Get("AddTheme.aspx");
            // Sends a multipart post with the picture under FileUpload1 and cbRecommon checked.
            html = site.PostFile("AddTheme.aspx", html, file, new byte[] { 137, 80, 78, 71 }, "txtTheme", text, "txtTitle", "标题", "cbRecommon", "on", "EBtnSubmit", "新增话题");
            Assert.Contains("添加成功", html);
            // The picture keeps its posted file name under /UploadFiles/Microblog/, and the file
            // must exist inside the copied root.
            Assert.Equal("标题|0|1|/UploadFiles/Microblog/" + file + "|1", site.Sql("select Title, Recommon, Hot, imgUrl, Creater from MbTheme where ThemeCon='" + text + "'"));
            Assert.True(File.Exists(Path.Combine(site.Root, "UploadFiles", "Microblog", file)));

            string url = "AddTheme.aspx?id=" + site.Sql("select Id from MbTheme where ThemeCon='" + text + "'");
            html = site.Get(url);
            Assert.Contains("value=\"" + text + "\"", html);
            // This edit posts no file, yet the expected row still holds the earlier imgUrl, so
            // editing without an upload keeps the picture.
            Assert.Contains("修改成功", site.Post(url, html, "txtTitle", "新标题", "cbHot", "on", "rbisUse", "1", "EBtnSubmit", "修改话题"));
            Assert.Equal("新标题|0|0|1|/UploadFiles/Microblog/" + file, site.Sql("select Title, Recommon, Hot, IsUse, imgUrl from MbTheme where ThemeCon='" + text + "'"));
        }

        [Fact]
        public async Task AddTheme_AsksForCredentialsAndRefusesPictureType()
        {
            // With no credentials the page must answer 401, and the WWW-Authenticate scheme must
            // be Basic.
            HttpResponseMessage response = await site.Anonymous.GetAsync("AddTheme.aspx");
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal("Basic", response.Headers.WwwAuthenticate.ToString().Split(' ')[0]);

            string text = Site.Unique("话题");
            string html = site.Get("AddTheme.aspx");
            // A .txt upload must produce no success text and no MbTheme row.
            html = site.PostFile("AddTheme.aspx", html, "note.txt", new byte[] { 65 }, "txtTheme", text, "EBtnSubmit", "新增话题");
            Assert.DoesNotContain("添加成功", html);
            Assert.Equal("0", site.Sql("select count(*) from MbTheme where ThemeCon='" + text + "'"));
        }
    }
}
