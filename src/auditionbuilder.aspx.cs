/*
 * Handles login, forgotten-account mail and contact links on the audition builder page.
 * Button1_Click tries a fixed admin name with the AdminPassword app setting, then UserLoginData,
 * putting row 0 of its result into Session and redirecting by role. Button3_Click stores
 * CheckEmail's table in Session["FData"] and, when that table has rows, calls SendMail, which
 * reads it back to fill and send a mail template.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Net.Mail;

public partial class Visitor_auditionbuilder : System.Web.UI.Page
{
    /// <summary>
    /// Handlers fill this object's fields from the text boxes and then pass the object to its own
    /// lookup methods.
    /// </summary>
    AuditionBuilderProperty AP = new AuditionBuilderProperty();
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        AP.user_name = TextBox1.Text;
        AP.password = TextBox2.Text;
        // The name comparison is case-sensitive, so only the lowercase admin name with the
        // configured password reaches the admin pages; any other input falls through to the user
        // lookup.
        if (AP.user_name == "admin" && AP.password == System.Configuration.ConfigurationManager.AppSettings["AdminPassword"])
        {
            Session["username"] = "Admin";
            Response.Redirect("~/Admin/viewdirectors.aspx");
        }
        
        else if (AP.UserLoginData(AP).Rows.Count > 0)
        {
            // Each Session value comes from a separate UserLoginData call, and each reads row 0,
            // so when several rows match only the first is used.
            Session["profileimage"] = AP.UserLoginData(AP).Rows[0]["profile_image"].ToString();
            Session["username"] = AP.UserLoginData(AP).Rows[0]["user_name"].ToString();
            Session["userid"] = AP.UserLoginData(AP).Rows[0]["user_id"].ToString();
            Session["userrole"] = AP.UserLoginData(AP).Rows[0]["user_role"].ToString();
            // Any role other than Talent and Agent, including an empty one, goes to the Directors
            // pages.
            if (Session["userrole"].ToString() == "Talent")
            {
                Response.Redirect("~/Talents/viewprofile.aspx");
            }
            else if (Session["userrole"].ToString() == "Agent")
            {
                Response.Redirect("~/Agents/talents.aspx");
            }
            else
            {
                Response.Redirect("~/Directors/talents.aspx");
            }
        }
        else
        {
            Response.Write("<script language='javascript'>alert('Please Enter Correct Username And Password....');</script>");
        }
    }


    protected void Button3_Click(object sender, EventArgs e)
    {
        AP.email_id = TextBox3.Text;
        DataTable dt1 = AP.CheckEmail(AP);
        // SendMail reads the table from this Session key instead of taking it as an argument, so
        // the key must be set before SendMail runs.
        Session["FData"] = dt1;
        if (dt1.Rows.Count > 0)
        {
            
            SendMail();
        }
        else
        {
            Label6.Visible = true;
            Label6.Text = "Please Enter Your Correct Email address";
        }
    }



    private void SendMail()
    {
        
        DataTable dt = (DataTable)Session["FData"];
        StreamReader sr = new StreamReader(Server.MapPath("Mail.htm"));

        //Read complete file from FileSystem
        string readFile = sr.ReadToEnd();
        sr.Dispose();
        string StrContent = "";
        //Take a string as a buffer which will be used to send mail
        StrContent = readFile;
        // Only the first row fills the $$UName$$ and $$Password$$ placeholders, and the rest of
        // the template is sent unchanged.
        StrContent = StrContent.Replace("$$UName$$", dt.Rows[0]["user_name"].ToString());
        StrContent = StrContent.Replace("$$Password$$", dt.Rows[0]["password"].ToString());
        MailMessage myMessage = new MailMessage();
        myMessage.From = new MailAddress("noreply@castingsite.example");
        myMessage.To.Add(TextBox3.Text);
        myMessage.Subject = "Your Account Details";
        myMessage.Body = StrContent;
        myMessage.IsBodyHtml = true;

        // With no host given, SmtpClient takes its server settings from configuration; if sending
        // throws, the label and panel below are not updated.
        SmtpClient smtp = new SmtpClient();
        smtp.Send(myMessage);
        TextBox3.Text = "";
        Label6.Visible = true;
        Label6.Text = "Username & Password Send to your EmailId";
        Panel1.Visible = true;

    }
    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        Response.Redirect("signup.aspx");
    }
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        // LinkButton1, 2 and 4 all show this same alert under the same script key.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "showalert", "alert('Please Send Your Info at mail@castingsite.example');", true);
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterStartupScript(this, this.GetType(), "showalert", "alert('Please Send Your Info at mail@castingsite.example');", true);
    }
    protected void LinkButton4_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterStartupScript(this, this.GetType(), "showalert", "alert('Please Send Your Info at mail@castingsite.example');", true);
    }
}
