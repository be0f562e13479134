/*
 * Guards admin pages with HTTP Basic authentication. CheckIsLogin asks GetAdminLogin, which
 * decodes the Authorization header and looks up a matching Admin row. When there is no match it
 * answers 401. Every check queries the database again, and nothing is kept between requests.
 */
using System;
using System.Text;
using System.Web;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 替代实现：CMS的登录页不在本模块中，管理员以HTTP Basic认证登录，账号密码与Admin表核对
    /// </summary>
    public class B_Admin
    {
        /// <summary>
        /// 未登录时要求HTTP Basic认证
        /// </summary>
        public void CheckIsLogin()
        {
            if (GetAdminLogin() == null)
            {
                HttpResponse response = HttpContext.Current.Response;
                // The 401 status and the challenge header make the browser ask for credentials and
                // resend the request. End stops the rest of the page, so callers continue only for
                // a matched admin.
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"EvreTix\"");
                response.End();
            }
        }

        /// <summary>
        /// 按请求的Basic认证信息取管理员，不符返回null
        /// </summary>
        public M_AdminInfo GetAdminLogin()
        {
            string auth = HttpContext.Current.Request.Headers["Authorization"];
            if (auth == null || !auth.StartsWith("Basic "))
            {
                return null;
            }
            // At most two parts are taken, so colons stay in the password: "bob:a:b" gives "bob"
            // and "a:b". A payload that is not base64 makes FromBase64String throw.
            string[] login = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(new char[] { ':' }, 2);
            if (login.Length < 2)
            {
                return null;
            }
            return DBHelper.GetModel<M_AdminInfo>(DBHelper.ExecuteTable("select * from Admin where AdminName=@p0 and AdminPassword=@p1", login[0], login[1]));
        }

        public static M_AdminInfo GetAdminByAdminId(int adminId)
        {
            return DBHelper.GetModel<M_AdminInfo>(DBHelper.ExecuteTable("select * from Admin where AdminId=@p0", adminId));
        }
    }
}
