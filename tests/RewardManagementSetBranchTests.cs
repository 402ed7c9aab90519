/*
 * Tests the setting page over HTTP by reading the HTML it renders and posting forms back as a
 * browser would. Open must run first because it sets the shared url and page. Each Post sends the
 * last page's hidden fields and ticked boxes back to that url, then replaces page with the
 * response. Top and Bottom split the page into the linked and unlinked shop lists.
 */
using System.Text.RegularExpressions;
using Xunit;

// Drives the page that ./run.sh test serves, as a browser does. Setting 1 comes from db/schema.sql and is
// only read; a test that changes links uses a setting number of its own.
public class RewardManagementSetBranchTests
{
    readonly HttpClient client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    string url = "";
    string page = "";

    /// <summary>
    /// Both lists are split at the second header, so a page without it makes Substring throw rather
    /// than match nothing.
    /// </summary>
    string Top => page.Substring(0, page.IndexOf("id=\"lbHeader2\""));
    string Bottom => page.Substring(page.IndexOf("id=\"lbHeader2\""));

    /// <summary>
    /// Returns a key between 1000 and 999,999,999, so each test starts a fresh setting with no
    /// linked shops.
    /// </summary>
    static int NewKey() => Random.Shared.Next(1000, 1000000000);

    /// <summary>
    /// Captures the third cell of rows whose first cell is a number, so
    /// "&lt;td&gt;3&lt;/td&gt;&lt;td&gt;x&lt;/td&gt;&lt;td&gt;Bang Na&lt;/td&gt;" yields "Bang Na".
    /// </summary>
    static string[] Names(string list) =>
        Regex.Matches(list, "<td>\\d+</td><td>[^<]*</td><td>([^<]+)</td>").Select(m => m.Groups[1].Value).ToArray();

    static int Ticked(string list) => Regex.Matches(list, "checked=\"checked\"").Count;

    // Signs in through the sign-in stand-in with the given StaffID / LangID, then opens setting key.
    async Task Open(int key, string signIn)
    {
        url = "RewardManagementSetBranch.aspx?KeyID=" + key;
        page = await client.GetStringAsync("SignIn.aspx?" + signIn + "&ReturnUrl=" + Uri.EscapeDataString(url));
    }

    // Posts the page back: its hidden fields, the boxes ticked on it, and the given fields.
    async Task Post(params string[] fields)
    {
        var form = new Dictionary<string, string>();
        // Re-sends fields such as __VIEWSTATE so the server handles the request as a postback.
        foreach (Match m in Regex.Matches(page, "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
        {
            form[m.Groups[1].Value] = m.Groups[2].Value;
        }
        // A ticked box stays ticked on the next post, as in a browser; explicit fields are added
        // last and override both sets.
        foreach (Match m in Regex.Matches(page, "name=\"([^\"]+)\" checked=\"checked\""))
        {
            form[m.Groups[1].Value] = "on";
        }
        foreach (string field in fields)
        {
            // Splitting at the first '=' only keeps values that contain '='; a field with no '='
            // throws.
            string[] pair = field.Split('=', 2);
            form[pair[0]] = pair[1];
        }
        var response = await client.PostAsync(url, new FormUrlEncodedContent(form));
        page = await response.Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task OpenListsLinkedShopsAboveAndActiveUnlinkedShopsBelowByName()
    {
        await Open(1, "");
        Assert.Equal(new[] { "Siam Square", "Chiang Mai" }, Names(Top));
        Assert.Equal(new[] { "Bang Na", "สาขาภูเก็ต" }, Names(Bottom));
        Assert.Contains("onmouseover=", Bottom);
    }

    [Fact]
    public async Task OkAddsTickedShops()
    {
        await Open(NewKey(), "StaffID=7&LangID=1");
        // Grid rows are named from ctl02 upward, so these tick the first two unlinked shops.
        await Post("GvProductleve$ctl02$ckID=on", "GvProductleve$ctl03$ckID=on", "bntOk=OK");
        Assert.Contains("alert('Success.');", page);
        // Order() is used because the order of newly linked rows is not checked.
        Assert.Equal(new[] { "Bang Na", "Chiang Mai" }, Names(Top).Order());
        Assert.Equal(new[] { "Siam Square", "สาขาภูเก็ต" }, Names(Bottom));
    }

    [Fact]
    public async Task DeleteRemovesTickedShops()
    {
        await Open(NewKey(), "StaffID=7&LangID=1");
        await Post("GvProductleve$ctl02$ckID=on", "GvProductleve$ctl03$ckID=on", "bntOk=OK");
        // Unlinks the first linked row, which leaves one linked shop and three unlinked.
        await Post("GvBranch$ctl02$ckID=on", "bntDeleteShop=Delete");
        Assert.Contains("alert('Delete Success.');", page);
        Assert.Single(Names(Top));
        Assert.Equal(3, Names(Bottom).Length);
    }

    [Theory]
    [InlineData("LinkBranchSelect", "LinkBranchClear", false)]
    [InlineData("LinkButtonSelectPro", "LinkButtonClearPro", true)]
    public async Task SelectAllAndClearTickAndClearEveryRowOfOneList(string select, string clear, bool top)
    {
        await Open(1, "");
        await Post("__EVENTTARGET=" + select);
        // Setting 1 has two rows in each list, so select-all ticks two.
        Assert.Equal(2, Ticked(top ? Top : Bottom));
        Assert.Equal(0, Ticked(top ? Bottom : Top));
        // The ticks from the select post are sent again, so clear must untick them itself.
        await Post("__EVENTTARGET=" + clear);
        Assert.Equal(0, Ticked(page));
    }

    [Theory]
    [InlineData("bntOk=OK")]
    [InlineData("bntDeleteShop=Delete")]
    public async Task NothingTickedAsksToSelect(string button)
    {
        await Open(1, "StaffID=7&LangID=1");
        await Post(button);
        Assert.Contains("alert('Please select data.');", page);
    }

    [Theory]
    [InlineData("LangID=1", "Reward Shop List", "No data.")]
    [InlineData("", "สาขาร่วมรายการ การให้แต้มสะสม", "ไม่พบข้อมูลที่ทำการค้นหา")]
    public async Task TextsAreEnglishForLangId1AndThaiWithout(string signIn, string header, string empty)
    {
        // A fresh key has no linked shops, so the top list shows the empty-list text.
        await Open(NewKey(), signIn);
        Assert.Contains(header, page);
        Assert.Contains(empty, Top);
    }

    [Fact]
    public async Task OkWithoutSignedInStaffCannotSave()
    {
        await Open(NewKey(), "LangID=1");
        // Without a StaffID in the sign-in, saving reports an error.
        await Post("GvProductleve$ctl02$ckID=on", "bntOk=OK");
        Assert.Contains("alert('Cannot save data. Error ", page);
    }
}
