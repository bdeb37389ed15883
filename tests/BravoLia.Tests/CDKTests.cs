using BravoLia.Modules.CDK.Extensions;
using BravoLia.Modules.CDK.Models;
using BravoLia.Modules.CDK.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class CDKTests
{
    private static readonly DateTime Old = DateTime.Now.AddDays(-3);

    private static CdkRecord Customer(string no, DateTime changed) => new()
    {
        DealerId = "D1", Extract = "customer", ChangedOn = changed,
        Fields = { ["CustNo"] = no, ["FirstName"] = "Ann" + no, ["Email"] = no + "@mail.test", ["BirthDate"] = "1980-02-03" }
    };

    private static CdkRecord Employee(string id, DateTime changed) => new()
    {
        DealerId = "D1", Extract = "help-employee", ChangedOn = changed, Fields = { ["Id"] = id, ["Name"] = "Tech " + id }
    };

    private static CdkRecord Ro(string extract, string no, DateTime changed) => new()
    {
        DealerId = "D1", Extract = extract, ChangedOn = changed,
        Fields = { ["RONumber"] = no, ["VIN"] = "VIN" + no }, Values = { ["prtCost"] = ["10", "4.5"], ["lbrActualHours"] = ["1.5", "2"], ["linComebackFlag"] = ["N", "Y"] }
    };

    private static async Task<CDKSyncPageViewModel> AddDealerAsync(StandIns s, string password)
    {
        s.Data.CdkDealers.Add(new CdkDealer { DealerId = "D1", Username = "api", Password = "secret" });
        var vm = new CDKSyncPageViewModel(s.Configuration)
        {
            NewBigID = "B1", NewName = "Main Street Motors", NewDealerId = "D1",
            NewUsername = "api", NewPassword = password, NewBaseURL = s.Url + "/cdk"
        };
        await vm.AddDealerAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        return vm;
    }

    private static IEnumerable<string> Keys(Microsoft.Data.SqlClient.SqlConnection db, string sql) => db.Query<string>(sql).Order();

    [Fact]
    public async Task Sync_TakesBulkThenDeltas_AndABulkAgainReplacesTheRows()
    {
        StandIns.ClearCache("CDK");
        await using var s = await StandIns.StartAsync();
        s.Data.CdkRecords.AddRange([Customer("C1", Old), Customer("C2", Old), Employee("E1", Old),
            Ro("servicerodetailclosed", "R1", Old), Ro("servicerodetailhistory", "R2", Old)]);
        var vm = await AddDealerAsync(s, "secret");
        Assert.Equal("Main Street Motors", Assert.Single(vm.Items).Name);

        await vm.SyncAsync(default);

        using var db = s.Open("AutoRepairSMS");
        Assert.Equal(["C1", "C2"], Keys(db, "SELECT CustNo FROM CDK_Customer WHERE BigID='B1'"));
        var customer = db.QuerySingle<(string, string, string)>("SELECT FirstName, Email, Birthdate FROM CDK_Customer WHERE CustNo='C1'");
        Assert.Equal(("AnnC1", "C1@mail.test", "1980-02-03"), customer);
        Assert.Equal("Tech E1", db.QuerySingle<string>("SELECT Name FROM CDK_HelpEmp WHERE BigID='B1' AND Id='E1'"));
        var ro = db.QuerySingle<(string, string, string, string)>("SELECT VIN, prtCost, lbrActualHours, linComebackFlag FROM CDK_SROD WHERE RONumber='R1'");
        Assert.Equal(("VINR1", "10,4.5", "1.5,2", "N,Y"), ro);
        Assert.Equal(["R1", "R2"], Keys(db, "SELECT RONumber FROM CDK_SROD WHERE BigID='B1'"));
        Assert.Equal(["Customer", "HelpEmployee", "SROD"], Keys(db, "SELECT PIP FROM CDK_Updates WHERE BigID='B1'"));
        Assert.Contains("<CustNo>C2</CustNo>", File.ReadAllText(Paths.CustomerBulkTextPath));

        // C1 changed and C3, E2, R3 are new: the deltas carry only those, and C1 is not written twice.
        s.Data.CdkRecords[0].ChangedOn = DateTime.Now;
        s.Data.CdkRecords.AddRange([Customer("C3", DateTime.Now), Employee("E2", DateTime.Now), Ro("servicerodetailclosed", "R3", DateTime.Now)]);
        await vm.SyncAsync(default);

        var delta = File.ReadAllText(Paths.CustomerDeltaTextPath);
        Assert.Contains("<CustNo>C3</CustNo>", delta);
        Assert.DoesNotContain("<CustNo>C2</CustNo>", delta);
        Assert.Equal(["C1", "C2", "C3"], Keys(db, "SELECT CustNo FROM CDK_Customer WHERE BigID='B1'"));
        Assert.Equal(["E1", "E2"], Keys(db, "SELECT Id FROM CDK_HelpEmp WHERE BigID='B1'"));
        Assert.Equal(["R1", "R2", "R3"], Keys(db, "SELECT RONumber FROM CDK_SROD WHERE BigID='B1'"));

        // Without a recorded time the next sync is a bulk again, which replaces the dealer's rows.
        db.Execute("DELETE FROM CDK_Updates");
        s.Data.CdkRecords.RemoveAt(1);
        await vm.SyncAsync(default);
        Assert.Equal(["C1", "C3"], Keys(db, "SELECT CustNo FROM CDK_Customer WHERE BigID='B1'"));
    }

    [Fact]
    public async Task Sync_WithWrongCredentials_ExportsNothingAndRecordsNoTime()
    {
        StandIns.ClearCache("CDK");
        await using var s = await StandIns.StartAsync();
        s.Data.CdkRecords.Add(Customer("C1", Old));
        var vm = await AddDealerAsync(s, "wrong");

        await vm.SyncAsync(default);

        using var db = s.Open("AutoRepairSMS");
        Assert.Equal(0, db.QuerySingle<int>("SELECT COUNT(*) FROM CDK_Customer"));
        Assert.Equal(0, db.QuerySingle<int>("SELECT COUNT(*) FROM CDK_Updates"));
    }

    [Fact]
    public void ParseNode_GivesEmptyStringsForAbsentTags_AndNoRecordsUnderAnotherRoot()
    {
        var ro = Assert.Single(SRODExtensions.ToSRODHistory(
            "<servicerodetailhistory><service-repair-order-history><RONumber>R9</RONumber><prtCost>5</prtCost></service-repair-order-history></servicerodetailhistory>"));
        Assert.Equal(("R9", "", ""), (ro.RONumber, ro.VIN, ro.prtCost));
        Assert.Empty(SRODExtensions.ToSRODClosed(
            "<servicerodetailhistory><service-repair-order-closed><RONumber>R9</RONumber></service-repair-order-closed></servicerodetailhistory>"));
    }
}
