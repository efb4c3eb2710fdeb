<%@ Page Language="C#" %>
<%
    // MessageBox.Show转到的提示页：type 1 成功提示 2 错误提示，msg 消息，ref 返回的地址，为空时返回上一页
    string type = Request.QueryString["type"];
    string title = type == "1" ? "成功提示" : type == "2" ? "错误提示" : "";
    string back = Request.QueryString["ref"];
%>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= title %></title></head>
<body>
<h3><%= title %></h3>
<p><%= HttpUtility.HtmlEncode(Request.QueryString["msg"]) %></p>
<p><a href="<%= string.IsNullOrEmpty(back) ? "javascript:history.back(-1);" : HttpUtility.HtmlAttributeEncode(back) %>">返回</a></p>
</body>
</html>
