/*
 * Manages which shops take part in one reward-point setting, identified by the KeyID query string.
 * GvBranch lists the shops already linked through rewardpointshoplink, and GvProductleve lists
 * shop product levels that are not linked yet. Adding inserts one link row for each checked
 * candidate, and removing deletes the checked links. Both actions then stamp the setting's updater
 * and update time and rebind both grids. A MySQL connection is opened in Page_Load, shared by
 * every handler and closed in OnUnload, and the session LangID chooses Thai (2) or English text.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BackOfficeClass;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using System.Net.Mail;
using BackOfficeClass.Configuration;
using POSMySQL.POSControl;
using System.Security.Cryptography;

public partial class RewardManagementSetBranch : System.Web.UI.Page
{
    /// <summary>
    /// Alert JavaScript built by the button handlers; bntDeleteShop_Click registers it as a startup
    /// script after the postback.
    /// </summary>
    public string script = "";
    public string scriptRadio = "";
    /// <summary>
    /// Replaced on every request by the connection from EstablishConnection in Page_Load.
    /// </summary>
    MySqlConnection objConn = new MySqlConnection();
    CDBUtil objDB = new CDBUtil();
    CCategory getDataInfo = new CCategory();

    protected void Page_Load(object sender, EventArgs e)
    {
         // A missing language defaults to 2, so first-time visitors get the Thai labels.
         if (Session["LangID"] == null)
         { 
              Session["LangID"] = 2;
         }

        int lang = Convert.ToInt32(Session["LangID"]);
        setLbTheme(lang);  
        // Opened before the handlers run, because all of them use objConn, and closed again in
        // OnUnload.
        objConn = objDB.EstablishConnection();
  
        // Grids are bound only on the first request. On postbacks their rows come back from view
        // state, so the click handlers can read the checkbox states the user set.
        if (!IsPostBack)
        {
            if (Request.QueryString["KeyID"].ToString() != "" || Request.QueryString["KeyID"].ToString() != null)
            {
                IntProductBranch();
                IntProductLevel();
            }
        }
    }
    protected void setLbTheme(int lang)
    {
        // Only 2 selects Thai; any other value falls through to English. Columns 2 and 3 must
        // exist in both grids, or the indexer throws.
        if (lang == 2)
        {
            lbBack.Text = "กลับหน้าหลัก";
            this.lbHeader.Text = "สาขาร่วมรายการ การให้แต้มสะสม";
            GvBranch.EmptyDataText = "ไม่พบข้อมูลที่ทำการค้นหา";
            GvBranch.Columns[2].HeaderText = "รหัส ร้านสาขา";
            GvBranch.Columns[3].HeaderText = "ชื่อ ร้านสาขา";

            this.lbHeader2.Text = "เลือกสาขาที่ต้องการร่วมรายการ การให้แต้มสะสม";
            GvProductleve.EmptyDataText = "ไม่พบข้อมูลที่ทำการค้นหา";
            GvProductleve.Columns[2].HeaderText = "รหัส ร้านสาขา";
            GvProductleve.Columns[3].HeaderText = "ชื่อ ร้านสาขา";
        }
        else
        { 
            lbBack.Text = "Main Page";
            this.lbHeader.Text = "Reward Shop List";
            GvBranch.EmptyDataText = "No data.";
            GvBranch.Columns[2].HeaderText = "Shop Code";
            GvBranch.Columns[3].HeaderText = "Shop Name";

            this.lbHeader2.Text = "Reward Shop List";
            GvProductleve.EmptyDataText = "No data.";
            GvProductleve.Columns[2].HeaderText = "Shop Code";
            GvProductleve.Columns[3].HeaderText = "Shop Name";
        }
    }
    /// <summary>
    /// Joins the values of selected items into a quoted, comma-separated list; for example, checked
    /// values A and B give 'A','B', and no selection gives an empty string.
    /// </summary>
    private String ckCriteria(CheckBoxList objCK)
    {
        String stCriteria = "";
        foreach (ListItem item in objCK.Items)
        {
            if (item.Selected)
            {
                if (stCriteria == "")
                {
                    stCriteria = "'" + item.Value + "'";
                }
                else
                {
                    stCriteria = stCriteria + ",'" + item.Value + "'";
                }
            }
        }
        return stCriteria;
    }
    /// <summary>
    /// Collects the cell-1 text of every checked row in the candidate grid; bntOk_Click inserts
    /// these values as ShopID.
    /// </summary>
    private ArrayList checkedProduct()
    {
        ArrayList arrRowCheck = new ArrayList();
        foreach (GridViewRow myrow in GvProductleve.Rows)
        {
            CheckBox cb = (CheckBox)myrow.FindControl("ckID");
            if (cb.Checked)
            {
                arrRowCheck.Add(myrow.Cells[1].Text);
            }
        }
        return arrRowCheck;
    }
    /// <summary>
    /// Same as checkedProduct but over the linked-shops grid; bntDeleteShop_Click uses the values
    /// as the ShopIDs to delete.
    /// </summary>
    private ArrayList checkedShopID()
    {
        ArrayList arrRowCheck = new ArrayList();
        foreach (GridViewRow myrow in GvBranch.Rows)
        {
            CheckBox cb = (CheckBox)myrow.FindControl("ckID");
            if (cb.Checked)
            {
                arrRowCheck.Add(myrow.Cells[1].Text);
            }
        }
        return arrRowCheck;
    }
    private void IntProductBranch()
    {
        DataTable dt = ShopData();
        GvBranch.DataSource = dt;
        GvBranch.DataBind();
    }
    private void IntProductLevel()
    {
        // Only shop product levels that are not master shops and not deleted are candidates;
        // FilterProductLevel then drops those already linked.
        string query = "select * from productlevel where IsShop = 1 and MasterShop = 0 and  Deleted =0 order by ProductLevelName";

        DataTable dt = objDB.List(query, objConn);
        dt = FilterProductLevel(dt);

        GvProductleve.DataSource = dt;
        GvProductleve.DataBind();
    }

    public DataTable FilterProductLevel(DataTable dtProductLevel)
    {
       
        // KeyID is escaped before it is put into the quoted SQL literal.
        System.Data.DataTable dtShop = objDB.List("select * from  rewardpointshoplink where RewardSettingID = '" + MySqlHelper.EscapeString(Request.QueryString["KeyID"].ToString()) + "'", objConn);
        System.Collections.ArrayList shopIDArr = new System.Collections.ArrayList();
        // "0" is always in the exclusion list, so a product level with ID 0 is never offered as a
        // candidate.
        shopIDArr.Add("0");
        foreach (DataRow row_dtShop in dtShop.Rows)
        {            
            shopIDArr.Add(row_dtShop["ShopID"].ToString());
        }

        // Example: linked ShopIDs 5 and 7 make the list {"0","5","7"}, so of product levels 3, 5
        // and 7 only 3 stays visible in the grid.
        for (int i = 0; i < dtProductLevel.Rows.Count; i++)
        {
            if (shopIDArr.Contains(dtProductLevel.Rows[i]["ProductLevelID"].ToString()))
            {
                dtProductLevel.Rows[i].Delete();
            }

        }

        return dtProductLevel;
    }
    public DataTable ShopData()
    {

        // Left join keeps link rows whose ShopID has no matching product level; their name columns
        // come back null.
        string query = "select * from  rewardpointshoplink t1  \r\n";
        query += "left join productlevel t2 on t1.ShopID = t2.productlevelID  \r\n";
        query += "where RewardSettingID = '" + MySqlHelper.EscapeString(Request.QueryString["KeyID"].ToString()) + "'";
        return objDB.List(query, objConn);
    }
    protected void GvProductleve_RowDataBound(Object sender, GridViewRowEventArgs e)
    {
        // check if the row is a data row
        if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
        {
            // Saves the row's current background in a page-global JavaScript variable so
            // onmouseout can restore it.
            e.Row.Attributes.Add("onmouseover", "currentcolor=this.style.backgroundColor;this.style.backgroundColor='#CCCCCC'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=currentcolor");
        }
    }
    protected void bntOk_Click(object sender, EventArgs e)
    {
        ArrayList arrCheckedProduct = checkedProduct();

        string query = "";
        int lang = Convert.ToInt32(Session["LangID"]);
        if (arrCheckedProduct.Count > 0)
        {
         
            // When the first checked value is "0", the checked list is replaced with every
            // non-deleted shop product level. This query also includes master shops and shops
            // already linked.
            if (arrCheckedProduct[0].ToString() == "0")//Select All
            {
                DataTable dtpProductlevel = objDB.List("select * from productlevel where IsShop = 1 and Deleted = 0", objConn);
                arrCheckedProduct.Clear();
                 for (int i = 0; i < dtpProductlevel.Rows.Count; i++)
                {
                    arrCheckedProduct.Add(dtpProductlevel.Rows[i]["ProductlevelID"].ToString());
                }
            }
            // Builds one multi-statement string with one insert per ID, sent in a single
            // sqlExecute call. Two checked IDs, 3 and 8, give two insert statements for the same
            // RewardSettingID.
            for (int i = 0; i < arrCheckedProduct.Count; i++)
            {
                query += " insert into rewardpointshoplink(RewardSettingID,ShopID) values ( '" + MySqlHelper.EscapeString(Request.QueryString["KeyID"].ToString()) + "','" + MySqlHelper.EscapeString(arrCheckedProduct[i].ToString()) + "'); \r\n";
            }
            string queryupdate = "update rewardpointsetting set ";
            // StaffID is appended unquoted, so the session value must be numeric for the update to
            // parse.
            queryupdate += " updateBy = " + Session["StaffID"];
            queryupdate += " \r\n,UpdateDate = now()";
            queryupdate += " \r\n where RewardSettingID = '" + MySqlHelper.EscapeString(Request.QueryString["KeyID"].ToString()) + "'";

            try
            {
                objDB.sqlExecute(query, objConn);
                objDB.sqlExecute(queryupdate, objConn);
                // Rebinding both grids after the write moves the new shops from the candidate grid
                // into the linked grid.
                this.IntProductBranch();
                this.IntProductLevel();

                if (lang == 2)
                {
                    script = "alert('ทำรายการเรียบร้อย');";
                }
                else
                {
                    script = "alert('Success.');";
                }
            }
            catch (Exception ex)
            {
                if (lang == 2)
                {
                    // Apostrophes are stripped from the error text so it cannot end the
                    // single-quoted JavaScript string early.
                    script = "alert('ไม่สามารถทำการบันทึกได้ เนื่องจาก" + ex.Message.Replace("'", "") + "');";
                }
                else
                {
                    script = "alert('Cannot save data. Error " + ex.Message.Replace("'", "") + "');";
                }
            }
        }
        else
        {
            if (lang == 2)
            {
                script = "alert('กรุณาเลือกรายการที่ต้องการ');";
            }
            else
            {
                script = "alert('Please select data.');";
            }
        }
       
    }
    protected void bntDeleteShop_Click(object sender, EventArgs e)
    {
        ArrayList arrCheckedShopID = checkedShopID();

        string query = "";
        int lang = Convert.ToInt32(Session["LangID"]);
        if (arrCheckedShopID.Count > 0)
        {
            // The first ID opens the IN list and each later ID appends ,'id'; IDs 4 and 9 give
            // ShopID in ('4','9').
            for (int i = 0; i < arrCheckedShopID.Count; i++)
            {
                if (query == "")
                {
                    query += " Delete from rewardpointshoplink where RewardSettingID ='" + MySqlHelper.EscapeString(Request.QueryString["KeyID"].ToString()) + "' and ShopID in ('" + MySqlHelper.EscapeString(arrCheckedShopID[i].ToString()) + "'";
                }
                else
                {
                    query += ",'" + MySqlHelper.EscapeString(arrCheckedShopID[i].ToString()) + "'";
                }
            }
            // Closes the IN list; this runs only when at least one ID was checked, so the
            // parenthesis always matches.
            query += ")";
            string queryupdate = "update rewardpointsetting set ";
            queryupdate += " updateBy = " + Session["StaffID"];
            queryupdate += " \r\n,UpdateDate = now()";
            queryupdate += " \r\n where RewardSettingID = '" + MySqlHelper.EscapeString(Request.QueryString["KeyID"].ToString()) + "'";
            try
            {
                // The delete runs before the update stamp; if either throws, the catch shows the
                // error, and the grids are not rebound.
                objDB.sqlExecute(query, objConn);
                objDB.sqlExecute(queryupdate, objConn);
                this.IntProductBranch();
                this.IntProductLevel();
                if (lang == 2)
                {
                    script = "alert('ลบ รายการเรียบร้อย');";
                }
                else
                {
                    script = "alert('Delete Success.');";
                }
                

            }
            catch (Exception ex)
            {
                if (lang == 2)
                {
                    script = "alert('ไม่สามารถทำการบันทึกได้" + ex.Message.Replace("'", "") + "');";
                }
                else
                {
                    script = "alert('Cannot save data. Error " + ex.Message.Replace("'", "") + "');";
                }
            }
        }
        else
        {
            if (lang == 2)
            {
                script = "alert('ยังไม่ได้เลือกรายการ');";
            }
            else
            {
                script = "alert('Please select data.');";
            }
           
        }
       

        // The final true argument makes ASP.NET wrap the alert in script tags; it runs once when
        // the page reloads.
        System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "script_ref_name", script, true);
    }
    /// <summary>
    /// Checks every row of the candidate grid, GvProductleve, ready for bntOk_Click.
    /// </summary>
    protected void LinkBranchSelect_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow myrow in GvProductleve.Rows)
        {
            CheckBox chk = (CheckBox)myrow.FindControl("ckID");
            chk.Checked = true;
        }
    }
    protected void LinkBranchClear_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow myrow in GvProductleve.Rows)
        {
            CheckBox chk = (CheckBox)myrow.FindControl("ckID");
            chk.Checked = false;
        }
    }
    /// <summary>
    /// Checks every row of the linked grid, GvBranch, ready for bntDeleteShop_Click.
    /// </summary>
    protected void LinkButtonSelectPro_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow myrow in GvBranch.Rows)
        {
            CheckBox chk = (CheckBox)myrow.FindControl("ckID");
            chk.Checked = true;
        }
    }
    protected void LinkButtonClearPro_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow myrow in GvBranch.Rows)
        {
            CheckBox chk = (CheckBox)myrow.FindControl("ckID");
            chk.Checked = false;
        }
    }
    protected override void OnUnload(EventArgs e)
    {
        base.OnUnload(e);
        // Closes the connection opened in Page_Load once page processing ends.
        objConn.Close();
    }
}
