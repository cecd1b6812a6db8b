/*
 * Builds small JavaScript snippets for ASP.NET Web Forms pages (alerts, redirects, opening and
 * closing windows, focus, scroll restore) and delivers them to the browser. Most public methods
 * compose a string and pass it to ExecuteJs, which wraps it in a script tag and registers it as a
 * page startup script, emitted at the end of the form. The overloads without a Page argument
 * instead write a script tag straight into HttpContext.Current.Response. Message and URL arguments
 * go through HttpUtility.JavaScriptStringEncode before being placed inside quotes.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;

namespace CYLETOR.Ants.App.Helper {
    public class JsHelper {
        /// <summary>
        /// The key is the given prefix (or "p_js" when the prefix is blank) plus the script itself,
        /// so the same script registered twice in one request is emitted once, while different
        /// scripts are all emitted. A null key throws at Trim.
        /// </summary>
        private static void ExecuteJs(Page p, String str_js, String str_key) {
            StringBuilder str = new StringBuilder();

            str.Append("<script language='javascript'>");
            str.Append(str_js);
            str.Append("</script>");

            if (str_key.Trim() == "") {
                p.ClientScript.RegisterStartupScript(p.GetType(), "p_js" + str_js, str.ToString());
            } else {
                p.ClientScript.RegisterStartupScript(p.GetType(), str_key + str_js, str.ToString());
            }
        }

        public static void ExecuteScriptManagerJs(Page p, String str_js) {
            // Registered through ScriptManager with the script as its own key and addScriptTags
            // set to true, so no script tag is built here.
            ScriptManager.RegisterClientScriptBlock(p, p.GetType(), str_js, str_js, true);
        }

        /// <summary>
        /// 打开一个新窗口
        /// </summary>
        /// <param name="p">当前打开新窗口的页面类</param>
        /// <param name="pageURL">要显示的网页路径</param>
        /// <param name="pageWidth">窗口宽度</param>
        /// <param name="pageHeight">窗口高度</param>
        public static void JsOpenNewWindow(Page p, string pageURL, string pageWidth, string pageHeight) {
            StringBuilder str = new StringBuilder();
            str.Append("window.open(");
            // Width and height are inserted unencoded: "800" and "600" give
            // window.open("url","","height=600,width=800,top=0, left=0,...").
            str.Append("\"" + HttpUtility.JavaScriptStringEncode(pageURL) + "\",\"\",\"height=" + pageHeight + ",width=" + pageWidth + ",");
            str.Append("top=0, left=0,toolbar=no, menubar=no, scrollbars=no, resizable=no,");
            str.Append("location=no, status=no\");");
            ExecuteJs(p, str.ToString());
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="p"></param>
        public static void JsCloseWindow(Page p) {
            string js = "window.opener=null;window.close();";
            ExecuteJs(p, js);
        }

        /// <summary>
        /// 执行脚本
        /// </summary>
        /// <param name="str_js"></param>
        public static void ExecuteJs(Page p, String str_js) {
            ExecuteJs(p, str_js, "");
        }

        /// <summary>
        /// 使界面产生警告信息
        /// </summary>
        /// <param name="p"></param>
        /// <param name="str_msg"></param>
        public static void JsAlertMsg(Page p, String str_msg) {
            ExecuteJs(p, "alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');");
        }

        /// <summary>
        /// 使界面产生警告信息
        /// </summary>
        /// <param name="str_msg"></param>
        public static void JsAlertMsg(String str_msg) {
            // Written into the response at the moment of the call, ahead of the page's own
            // rendered markup, and it needs a live HttpContext.
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');</script>");
        }

        /// <summary>
        /// 使界面产生警告信息并返回到指定页面
        /// </summary>
        /// <param name="p"></param>
        /// <param name="str_msg"></param>
        /// <param name="str_url"></param>
        public static void JsAlertMsgAndToURL(Page p, String str_msg, String str_url) {
            // Navigation changes the current window's location, whereas the static overload below
            // uses parent.location.
            string js = "alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');location.href='" + HttpUtility.JavaScriptStringEncode(str_url) + "';";
            ExecuteJs(p, js);
        }

        /// <summary>
        /// 使界面产生警告信息并返回到指定页面（在不同框架中使用不同代码，这里是网站的二级框架）
        /// </summary>
        /// <param name="p"></param>
        /// <param name="str_msg"></param>
        /// <param name="str_url"></param>
        public static void JsAlertMsgAndToFrame(Page p, String str_msg, String str_url) {
            // parent.parent targets the window two frame levels up. In a top-level window, parent
            // is the window itself.
            string js = "alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');parent.parent.location.href='" + HttpUtility.JavaScriptStringEncode(str_url) + "';";
            ExecuteJs(p, js);
        }

        /// <summary>
        /// 返回到指定页面（在不同框架中使用不同代码，这里是网站的二级框架）
        /// </summary>
        /// <param name="p"></param>
        /// <param name="str_url"></param>
        public static void JsAlertMsgAndToFrame(Page p, String str_url) {
            // Only navigates and shows no alert, even though it shares its name with the overload
            // above.
            string js = "parent.parent.location.href='" + HttpUtility.JavaScriptStringEncode(str_url) + "';";
            ExecuteJs(p, js);
        }

        /// <summary>
        /// 产生警报并关闭showModalDialog模式窗体
        /// </summary>
        /// <param name="p"></param>
        /// <param name="str_msg"></param>
        public static void JsAlertShowModalDialogClose(Page p, String str_msg, String returnStr) {
            // returnValue is what the showModalDialog call in the opening window receives once
            // this dialog closes.
            string js = "alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');"
                        + "window.returnValue ='" + HttpUtility.JavaScriptStringEncode(returnStr) + "';"
                        + "window.close();";

            ExecuteJs(p, js);
        }

        /// <summary>
        /// 使界面产生警告信息并返回到指定页面
        /// </summary>
        /// <param name="str_msg"></param>
        /// <param name="str_url"></param>
        public static void JsAlertMsgAndToURL(String str_msg, String str_url) {
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');parent.location.href='" + HttpUtility.JavaScriptStringEncode(str_url) + "';</script>");
        }


        /// <summary>
        /// 使界面产生警告信息,打开新窗口，不改变父窗口位置
        /// </summary>
        /// <param name="str_msg"></param>
        /// <param name="str_url"></param>
        /// <param name="Target"></param>
        public static void JsAlertMsgAndWindowOpen(String str_msg, String str_url, String Target) {
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');window.open('" + HttpUtility.JavaScriptStringEncode(str_url) + "','" + HttpUtility.JavaScriptStringEncode(Target) + "');</script>");
        }

        /// <summary>
        /// 先刷新当前面，再产生警告信息
        /// </summary>
        /// <param name="p"></param>
        /// <param name="str_msg"></param>
        /// <param name="Url"></param>
        public static void JsAlertMsgAndRefresh(Page p, String str_msg, String Url) {
            // The navigation is started first and the alert runs next in the same script, while
            // the current page is still showing.
            String js = "location.href='" + HttpUtility.JavaScriptStringEncode(Url) + "';alert('" + HttpUtility.JavaScriptStringEncode(str_msg) + "');";
            ExecuteJs(p, js);
        }

        /// <summary>
        /// 产生确认对话框弹出，单击确认对话框确定后，将跳转到指定页面
        /// </summary>
        /// <param name="p"></param>
        /// <param name="str_msg"></param>
        /// <param name="str_url"></param>
        public static void JsConfirmMsgAndToUrl(Page p, string str_msg, string str_url) {
            string js;
            // Navigation happens only if the user presses OK. Cancel leaves the page as it is.
            js = "if(confirm('" + HttpUtility.JavaScriptStringEncode(str_msg) + "')){";
            js = js + "window.location.href='" + HttpUtility.JavaScriptStringEncode(str_url) + "';";
            js = js + "}";

            ExecuteJs(p, js);
        }


        /// <summary>
        /// 记住滚动条位置
        /// </summary>
        /// <param name="p"></param>
        public static void RetainScrollPosition(Page p) {
            StringBuilder js = new StringBuilder();
            StringBuilder js2 = new StringBuilder();

            // The hidden field carries the scroll offset from the browser back to the server on
            // the next postback.
            p.ClientScript.RegisterHiddenField("__SCROLLPOS", "0");

            //******保存滚动条位置js语句
            js.Append("function saveScrollPosition() {");
            js.Append(" document.forms[0].__SCROLLPOS.value = document.body.scrollTop;");
            js.Append("}");
            js.Append("document.body.onscroll=saveScrollPosition;");
            // Fixed keys plus the script text keep each snippet registered only once, even if this
            // method runs more than once per request.
            ExecuteJs(p, js.ToString(), "key_savescroll");

            //******还原滚动条js语句
            if (p.IsPostBack) {
                int scrollPos;
                // A missing or non-numeric posted value leaves scrollPos at 0. Because it is an
                // int, only a number is written into the script.
                int.TryParse(p.Request["__SCROLLPOS"], out scrollPos);
                js2.Append("function setScrollPosition() {");
                js2.Append("document.body.scrollTop = " + scrollPos + ";");
                js2.Append("}");
                js2.Append("document.body.onload=setScrollPosition;");
                ExecuteJs(p, js2.ToString(), "key_setscroll");
            }
        }

        /// <summary>
        /// 设置焦点
        /// 在服务器窗口的某控件获得焦点，用来代替前端Js的onmouseover="document.All.<controID>.focus()的写法
        /// </summary>
        /// <param name="p"></param>
        /// <param name="scriptClientId">控件的ClientId</param>
        public static void SetServerControlFocus(Page p, string scriptClientId) {
            StringBuilder str = new StringBuilder();
            str.Append("<script language='javascript'>");
            str.Append("document.getElementById('" + scriptClientId + "').focus();");
            str.Append("</script>");
            // With the fixed key "focus", only the first call in a request takes effect, and later
            // calls for other controls are dropped. The client id is inserted without encoding.
            p.ClientScript.RegisterStartupScript(p.GetType(), "focus", str.ToString());
        }
    }
}
