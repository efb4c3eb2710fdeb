/*
 * Sends user messages back to the browser through the current HttpContext response. It either
 * redirects to a message page or writes inline JavaScript that shows an alert and then navigates.
 * The message methods first strip single and double quotes, newlines, carriage returns and tabs
 * from the text before encoding it. When a target URL is empty, the generated script falls back to
 * history.back(-1). Show and GoBack end the response after acting, so nothing written later
 * reaches the client, while the other methods only append to the output.
 */
using System;
using System.Text;
using System.Web;

namespace Obsalia.Common
{
    public class MessageBox
    {
        /// <summary>
        ///  type 1 成功提示 2 错误提示
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="type"></param>
        public static void Show(string msg, int type, string refUrl="")
        {
            // The stripped text goes through Utils.UrlEncode before being placed in the query
            // string of the redirect.
            msg =Utils.UrlEncode( msg.Replace("'","").Replace("\"","").Replace("\n","").Replace("\r","").Replace("\t","") );
            HttpResponse resp = HttpContext.Current.Response;
            // The path is relative to the parent folder of the current page; type, msg and ref
            // carry the message kind, its text and the return URL.
            resp.Redirect("../ShowMsg.aspx?type=" + type + "&msg=" + msg + "&ref=" + Utils.UrlEncode(refUrl) + "");
            HttpContext.Current.Response.End();
        }

        public static void Alert(string msg)
        {
            msg = HttpUtility.JavaScriptStringEncode(msg.Replace("'", "").Replace("\"", "").Replace("\n", "").Replace("\r", "").Replace("\t", ""));
            HttpContext.Current.Response.Write("<script type=\"text/javascript\">alert('" + msg + "');</script>");
        }

        public static void Alert(string msg, string backurl)
        {
            msg = HttpUtility.JavaScriptStringEncode(msg.Replace("'", "").Replace("\"", "").Replace("\n", "").Replace("\r", "").Replace("\t", ""));
            string s = "<script type=\"text/javascript\">alert('" + msg + "');";
            if (backurl != "")
                s += "document.location.href='" + HttpUtility.JavaScriptStringEncode(backurl) + "';</script>";
            else
                s += "history.back(-1);</script>";
            HttpContext.Current.Response.Write(s);
        }

        public static void AlertBack(string msg, string backurl)
        {
            msg = HttpUtility.JavaScriptStringEncode(msg.Replace("'", "").Replace("\"", "").Replace("\n", "").Replace("\r", "").Replace("\t", ""));
            string s = "<script type=\"text/javascript\">alert('" + msg + "');";
            if (backurl != "")
                s += "parent.document.getElementById('div_SetMsg').style.display='none';parent.document.location.href='" + HttpUtility.JavaScriptStringEncode(backurl) + "';</script>";
            else
                s += "history.back(-1);</script>";
            HttpContext.Current.Response.Write(s);
        }

        public static void AlertGo(string msg, string backurl)
        {
            msg = msg.Replace("'", "").Replace("\"", "").Replace("\n", "").Replace("\r", "").Replace("\t", "");
            string s = "<script type=\"text/javascript\">";
            // Only messages longer than one character after stripping raise an alert. For example,
            // a message of "'" becomes empty and "!" has length 1, so both just navigate without
            // an alert.
            if(msg.Length > 1)
                s +="alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');";
            if (backurl != "")
                s += "document.location.href='" + HttpUtility.JavaScriptStringEncode(backurl) + "';</script>";
            else
                s += "history.back(-1);</script>";
            HttpContext.Current.Response.Write(s);
        }

        public static void Script(string script)
        {
            // The script text is written unencoded between the tags, so the caller must pass valid
            // JavaScript.
            string s = "<script type=\"text/javascript\">" + script + "</script>";
            HttpContext.Current.Response.Write(s);
        }

        public static void GoBack(string backurl)
        {
            string s = "<script type=\"text/javascript\">";
            // Navigates the topmost window and so leaves any frames, unlike Alert, which only
            // moves the current document.
            if (backurl != "")
                s += "window.top.document.location.href='" + HttpUtility.JavaScriptStringEncode(backurl) + "';</script>";
            else
                s += "history.back(-1);</script>";
            HttpContext.Current.Response.Write(s);
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// Writes JavaScript that creates a request object, trying XMLHttpRequest first and then
        /// two ActiveX objects, and sets it to false if all of them fail. It then opens the URL
        /// with the given method and sends it with no body. No script tag is written around this
        /// code.
        /// </summary>
        public static void Ajax(string url, string method, bool b)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("var ajaxbackhttp;");
            sb.AppendLine("try {");
            sb.AppendLine("        ajaxbackhttp = new XMLHttpRequest();");
            sb.AppendLine("    } catch (trymicrosoft) {");
            sb.AppendLine("    try {");
            sb.AppendLine("             ajaxbackhttp = new ActiveXObject(\"Msxml2.XMLHTTP\");");
            sb.AppendLine("         } catch (othermicrosoft) {");
            sb.AppendLine("         try {");
            sb.AppendLine("                  ajaxbackhttp = new ActiveXObject(\"Microsoft.XMLHTTP\");");
            sb.AppendLine("             } catch (failed) {");
            sb.AppendLine("                 ajaxbackhttp = false;");
            sb.AppendLine("             }");
            sb.AppendLine("       }");
            sb.AppendLine("   }");

            // b becomes the async argument of open: true lets the browser continue while the
            // request runs, and false blocks until it completes.
            if (b == true)
            {
               
                sb.AppendLine("   ajaxbackhttp.open(\"" + HttpUtility.JavaScriptStringEncode(method) + "\", \"" + HttpUtility.JavaScriptStringEncode(url) + "\", true);");
   
            }
            else
            {
                sb.AppendLine("   ajaxbackhttp.open(\"" + HttpUtility.JavaScriptStringEncode(method) + "\", \"" + HttpUtility.JavaScriptStringEncode(url) + "\", false);");
            }


            sb.AppendLine("   ajaxbackhttp.send(null);");

            HttpContext.Current.Response.Write(sb.ToString());
        }


    }
}
