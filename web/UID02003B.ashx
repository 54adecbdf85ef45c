<%@ WebHandler Language="C#" Class="UID02003BHandler" %>
using System.Web;
using System.Web.UI;
using Ixlelin.UserPanel;

/// <summary>The start of screen UID02003B: what the framework's page does for it, and nothing more.</summary>
public class UID02003BHandler : IHttpHandler
{
	public bool IsReusable { get { return false; } }

	public void ProcessRequest(HttpContext context)
	{
		UID02003BUI page = new UID02003BUI();
		page.OnInit(context);
		page.Process();
		page.Render(new HtmlTextWriter(context.Response.Output));
	}
}
