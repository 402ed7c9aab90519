<%-- Stand-in for the back office's sign-in, which is not part of this project: it keeps the StaffID and
     LangID given in the query string in the session (no LangID leaves the language alone) and goes on to ReturnUrl. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        Session["StaffID"] = Request.QueryString["StaffID"];
        if (Request.QueryString["LangID"] != null)
        {
            Session["LangID"] = Request.QueryString["LangID"];
        }
        Response.Redirect(Request.QueryString["ReturnUrl"]);
    }
</script>
