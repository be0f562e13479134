/*
 * Tests ContentManage, the post list, against the shared site. It seeds Users, Microb, MbTheme and
 * Mbtopic rows with SQL and checks how posts are listed, including how @mentions and #topics in
 * content become links to UpdateMbUser and AddTheme. It also checks searching by user name or by
 * content across pages, and how deleting a forwarded post lowers the forward counts of the posts
 * it came from. All tests share one database, so assertions target specific ids rather than page
 * totals.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Microblog.Tests
{
    [Collection("site")]
    public class ContentTests
    {
        readonly Site site;

        public ContentTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Returns the new Users id, not a Microb id.
        /// </summary>
        string AddUser(string name)
        {
            return site.Sql("insert into Users (UserName) values ('" + name + "'); select last_insert_rowid();");
        }

        /// <summary>
        /// more is SQL run after the insert and before the id is read; it must end with "; ". An
        /// UPDATE in it can use last_insert_rowid() to reach the new post. The UPDATE does not
        /// change that value, so the new post's id is still returned.
        /// </summary>
        string AddPost(string userId, string content, string more = "")
        {
            return site.Sql("insert into Mbtopic (UserID, Content) values (" + userId + ", '" + content + "'); " + more + "select last_insert_rowid();");
        }

        [Fact]
        public void ContentManage_ListsWithLinksAndDeletes()
        {
            string author = Site.Unique("作者"), friend = Site.Unique("好友"), theme = Site.Unique("话题");
            string authorId = AddUser(author), friendId = AddUser(friend);
            // The friend needs a Microb row because name links point at the Microb id, not the
            // Users id.
            string friendMbId = site.Sql("insert into Microb (UserId) values (" + friendId + "); select last_insert_rowid();");
            string themeId = site.Sql("insert into MbTheme (ThemeCon) values ('" + theme + "'); select last_insert_rowid();");
            // Content holds "||", an @mention of the friend and a #topic#. The expectations below
            // show the "||" removed, the mention linked by Microb id and the topic linked by
            // MbTheme id.
            string id = site.Sql("insert into Mbtopic (UserID, ThemeId, Types, Content) values (" + authorId + ", " + themeId + ", 1, '原文||@" + friend + "：你好 #" + theme + "# 再见'); select last_insert_rowid();");
            string otherId = AddPost(friendId, "第二条");
            string url = "ContentManage.aspx?txtPage=1000";
            string html = site.Get(url);
            // The author cell of the friend's own post links the name to UpdateMbUser with the
            // Microb id.
            Assert.Contains("<td><a href='UpdateMbUser.aspx?id=" + friendMbId + "'>" + friend + "</a></td>", html);
            // Row text begins with id, author, topic, a type label for Types 1, then the content.
            Assert.StartsWith(id + " " + author + " " + theme + " 转发 原文", Site.RowText(html, id));
            Assert.Contains("原文@<a href='UpdateMbUser.aspx?id=" + friendMbId + "'>" + friend + "</a>：你好 #<a href='AddTheme.aspx?id=" + themeId + "'>" + theme + "</a># 再见", html);

            // One row goes through its lbDel link and the other through chkSel plus Button1. Both
            // must leave the page and Mbtopic.
            html = site.Click(url, html, Site.Row(html, id, "lbDel"));
            Assert.False(Site.HasRow(html, id));
            html = site.Post(url, html, Site.Row(html, otherId, "chkSel"), "on", "Button1", "删除选中");
            Assert.False(Site.HasRow(html, otherId));
            Assert.Equal("0", site.Sql("select count(*) from Mbtopic where id in (" + id + "," + otherId + ")"));
        }

        [Fact]
        public void ContentManage_SearchesByUserNameAndByContent()
        {
            string name = Site.Unique("作者"), word = Site.Unique("词");
            string userId = AddUser(name), id = AddPost(userId, "今天" + word), otherId = AddPost(AddUser(Site.Unique("作者")), "明天");
            string html = site.Get("ContentManage.aspx");
            // types "0" searches by user name and "1" by content. Each search must find the seeded
            // post and not the other author's.
            string found = site.Post("ContentManage.aspx", html, "types", "0", "keys", name, "souchok", "搜索");
            Assert.True(Site.HasRow(found, id));
            Assert.False(Site.HasRow(found, otherId));
            found = site.Post("ContentManage.aspx", html, "types", "1", "keys", word, "souchok", "搜索");
            Assert.True(Site.HasRow(found, id));
            Assert.False(Site.HasRow(found, otherId));

            // The keyword now includes a space and '#', and it must match only the two posts
            // containing it, not the earlier one without " C#".
            string sharpId = AddPost(userId, "一" + word + " C#"), nextId = AddPost(userId, "二" + word + " C#");
            // At one row per page the second match is not on page one. It must be reached by the
            // paging link, which has to carry the search.
            found = site.Post("ContentManage.aspx?txtPage=1", html, "types", "1", "keys", word + " C#", "souchok", "搜索");
            Assert.True(Site.HasRow(found, sharpId));
            Assert.False(Site.HasRow(found, id));
            // The paging anchor's unquoted href is appended to the page name, so it must be a
            // relative query string. A plain GET of it must still return the search results.
            found = site.Get("ContentManage.aspx" + Regex.Match(found, "<a href=([^\\s>]+)[^>]*>下一页").Groups[1].Value);
            Assert.True(Site.HasRow(found, nextId));
        }

        [Fact]
        public void ContentManage_DeleteLowersForwardedCounts()
        {
            string userId = AddUser(Site.Unique("作者"));
            // Sendto is seeded as a forward count: the root at 2 and the first forward at 1. The
            // third post forwards forId by ForId and traces back to the root by ForwardTID.
            string rootId = AddPost(userId, "原帖", "update Mbtopic set Sendto=2 where id=last_insert_rowid(); ");
            string forId = AddPost(userId, "转发", "update Mbtopic set Sendto=1, ForId=" + rootId + ", ForwardTID=" + rootId + " where id=last_insert_rowid(); ");
            string id = AddPost(userId, "再转发", "update Mbtopic set ForId=" + forId + ", ForwardTID=" + rootId + " where id=last_insert_rowid(); ");
            string url = "ContentManage.aspx?txtPage=1000";
            string html = site.Get(url);
            site.Click(url, html, Site.Row(html, id, "lbDel"));
            // Deleting the last forward takes the root from 2 to 1 and forId from 1 to 0. Read in
            // id order, that gives "1|0".
            Assert.Equal("1|0", site.Sql("select group_concat(Sendto, '|') from (select Sendto from Mbtopic where id in (" + rootId + "," + forId + ") order by id)"));
        }
    }
}
