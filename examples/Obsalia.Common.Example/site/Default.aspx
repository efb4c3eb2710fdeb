<%@ Page Language="C#" %>
<%@ Import Namespace="System.Drawing" %>
<%@ Import Namespace="Obsalia.Common" %>
<%
    // ?show=消息 转到提示页ShowMsg.aspx
    if (Request.QueryString["show"] != null)
        MessageBox.Show(Request.QueryString["show"], 1);

    MessageBox.Alert("欢迎访问");
    using (Bitmap bmp = new Bitmap(Utils.GetMapPath("/images/photo.jpg")))
        new PicWork().SmallImage(bmp, Utils.GetMapPath("/images/photo_s.jpg"), 120, 90);
    using (Bitmap small = new Bitmap(Utils.GetMapPath("/images/photo_s.jpg")))
        Response.Write("<p>缩略图 images/photo_s.jpg: " + small.Width + "x" + small.Height + "</p>");
%>
<p>HtmlEncode: <%= Utils.HtmlEncode("<b>粗体</b> & \"引号\"") %></p>
<p>UrlEncode: <%= Utils.UrlEncode("中文 a&b") %></p>
<p>主机 <%= ObsaliaRequest.vi() %>: UrlEncoder() = <%= Utils.UrlEncoder() %>, Service() = <%= Utils.Service() %></p>
