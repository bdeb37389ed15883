/*
 * Stores and reads one integration's per-dealer data in SQL Server through Dapper: credential
 * rows, a last-run timestamp for each BigID and PIP pair, and exported customer, employee and
 * repair-order rows. Every database method opens its own SqlConnection from the one connection
 * string read in the constructor, so no connection is kept between calls. Each exported table is
 * paired with a per-dealer cache path from GetCachePath. The Get and Export methods pass their SQL
 * and that path function to the inherited GetExportedDataAsync and ExportAsync. The DeleteAll
 * methods remove both the cache file and that dealer's table rows, while GetLastUpdated and
 * SetLastUpdatedAsync read and write the stored run timestamp.
 */
using System;
using System.Linq;
using Dapper;
using BravoLia.Modules.CDK.Models;
using BravoLia.Modules.Commons.Models;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using System.Threading;
using BravoLia.Modules.Commons.Interfaces;
using System.IO;

namespace BravoLia.Modules.CDK.Clients;

/// <summary>
/// The literal passed to the base constructor is the same value the credential SQL below uses as
/// ApplicationName, so both sides refer to this integration's rows.
/// </summary>
internal class DatabaseClient : DatabaseClientBase<CredentialsModel>, IDatabaseClient<CredentialsModel>
{
    /// <summary>
    /// Set once in the constructor and read by GetDbConnection and by every method that builds its
    /// own SqlConnection; being readonly, it cannot change for the life of the instance.
    /// </summary>
    private readonly string _autoRepairConnectionString;

    /// <summary>
    /// Base-class connection factory; each call returns a new SqlConnection that has not been
    /// opened yet, and the caller owns it and must dispose it.
    /// </summary>
    protected override DbConnection GetDbConnection()
        => new SqlConnection(_autoRepairConnectionString);


    /// <summary>
    /// Takes the application configuration only to read the connection string; nothing else from it
    /// is kept.
    /// </summary>
    public DatabaseClient(IConfiguration configuration)
    : base("CDK")
    {
        // The null-forgiving operator only silences the compiler. A missing connection string is
        // not checked here, so the problem shows up only when a connection built from it is first
        // used.
        _autoRepairConnectionString = configuration.GetConnectionString("AutoRepairSMS")!;
    }

    #region Credentials 
    /// <summary>
    /// Returns all credential rows stored under this integration's ApplicationName, mapped onto
    /// CredentialsModel, after the full list has gone through SelectSavedCredentials.
    /// </summary>
    public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
    {
        // Each call uses its own connection, which the using declaration disposes when the method
        // returns or throws.
        using var connection = new SqlConnection(_autoRepairConnectionString);
        // The aliases map the shared table's generic columns onto model properties: Other1 becomes
        // DealerId, URL becomes BaseURL and Other2 becomes Name. InsertCredentialsAsync writes the
        // same mapping in reverse, so the two must change together.
        var query = @"SELECT BigID, Other1 as DealerId, Username, Password, URL as BaseURL, Other2 as Name FROM OnlineSmsCredentials WHERE ApplicationName='CDK'";
        // Dapper opens the closed connection itself for the query and closes it afterwards. The
        // token is not passed to the query.
        var items = await connection.QueryAsync<CredentialsModel>(query);
        // Cancellation is checked only once, after every row has arrived. A cancelled caller gets
        // OperationCanceledException and the rows are discarded.
        ct.ThrowIfCancellationRequested();
        // Materializes the rows so the same list can be handed to SelectSavedCredentials and then
        // returned as the read-only collection.
        var lst = items.ToList();
        // Runs on the complete list before the caller receives it, so any change it makes to the
        // list or its items appears in the result.
        SelectSavedCredentials(lst);
        return lst;
    }

    /// <summary>
    /// Adds one credential row tagged with the fixed ApplicationName, so GetCredentialsAsync will
    /// return it. The result is Dapper's affected-row count, which is 1 for a successful insert.
    /// The SQL does not look for an existing row, so whether a second insert for the same BigID
    /// succeeds depends on the table's constraints.
    /// </summary>
    public async Task<int> InsertCredentialsAsync(CredentialsModel item)
    {
        using var connection = new SqlConnection(_autoRepairConnectionString);
        // The parameter names are model properties (DealerId, BaseURL, Name), while the target
        // columns are the generic Other1, URL and Other2. This is the reverse of the aliases in
        // GetCredentialsAsync.
        var query = @"INSERT INTO OnlineSmsCredentials 
(BigID, Other1, Username, Password, URL, Other2, ApplicationName) VALUES 
(@BigID, @DealerId, @Username, @Password, @BaseURL, @Name, 'CDK')";
        var result = await connection.ExecuteAsync(query, item);
        return result;
    }
    #endregion

    /// <summary>
    /// Synchronous lookup of the stored timestamp for one BigID and PIP pair. QueryFirstOrDefault
    /// yields null when no row matches, as for a pair that SetLastUpdatedAsync has never written.
    /// </summary>
    public DateTime? GetLastUpdated(string bigID, string pip)
    {
        using var connection = new SqlConnection(_autoRepairConnectionString);
        // BigID and PIP together select the row; SetLastUpdatedAsync writes rows under the same
        // pair.
        var query = "SELECT LastUpdated FROM [CDK_Updates] WHERE BigID=@BigID and PIP=@Pip";
        // The anonymous object supplies the values for @BigID and @Pip. The nullable type lets the
        // no-row case come back as null rather than a default DateTime.
        return connection.QueryFirstOrDefault<DateTime?>(query, new { bigID, pip });

    }

    /// <summary>
    /// Records the time of a dealer's extract run for the next delta: updates the row, or inserts
    /// it the first time.
    /// </summary>
    public async Task SetLastUpdatedAsync(string bigID, string pip, DateTime lastUpdated)
    {
        // A new connection per call, disposed by the using declaration when the method ends.
        using var connection = new SqlConnection(_autoRepairConnectionString);
        // The UPDATE and the conditional INSERT go to the server as one batch, and @@ROWCOUNT
        // holds the count from the UPDATE just before it. For example, the first call for a pair
        // updates 0 rows, so the INSERT adds the row. Each later call updates 1 row and skips the
        // INSERT.
        var query = @"UPDATE [CDK_Updates] SET LastUpdated=@LastUpdated WHERE BigID=@BigID and PIP=@Pip
IF @@ROWCOUNT = 0
   INSERT INTO [CDK_Updates] (BigID, PIP, LastUpdated) VALUES (@BigID, @Pip, @LastUpdated)";
        // lastUpdated binds @LastUpdated in both statements. No time-zone conversion happens here,
        // so the value is stored as the caller passed it.
        await connection.ExecuteAsync(query, new { bigID, pip, lastUpdated });
    }

    /// <summary>
    /// Each exported table has its own cache file per dealer, built from the BigID and a fixed file
    /// name. The Get, Export and DeleteAll methods for a table all use the same helper, so they
    /// refer to the same file.
    /// </summary>
    private string GetCustomerPath(string bigId) => GetCachePath(bigId, "customers.jl");
    /// <summary>
    /// Cache path for the employee table, used by GetExportedHelpEmployeeAsync,
    /// ExportEmployeesAsync and DeleteAllEmployees.
    /// </summary>
    private string GetHelpEmployeePath(string bigId) => GetCachePath(bigId, "employees.jl");
    /// <summary>
    /// Cache path for the repair-order table, used by GetExportedRoAsync, ExportRepairOrdersAsync
    /// and DeleteAllRepairOrders.
    /// </summary>
    private string GetRoPath(string bigId) => GetCachePath(bigId, "ro.jl");

    #region getting data
    /// <summary>
    /// Not async itself: it builds the query and returns the enumerable from GetExportedDataAsync
    /// unchanged, passing along the dealer, the customer path function and the token.
    /// </summary>
    public IAsyncEnumerable<CustomerExportModel> GetExportedCustomerAsync(IHasBigID p, CancellationToken ct)
    {
        // Selects only the CustNo key column for this dealer, so rows mapped from this query carry
        // no other customer fields.
        var query = @"SELECT CustNo FROM CDK_Customer WHERE BigID=@BigID";
        return GetExportedDataAsync<CustomerExportModel>(p, query, GetCustomerPath, ct);
    }
    /// <summary>
    /// Same pattern as the customer method, for the employee table and its cache path.
    /// </summary>
    public IAsyncEnumerable<HelpEmployeeExportModel> GetExportedHelpEmployeeAsync(IHasBigID p, CancellationToken ct)
    {
        // Selects only Id for this dealer.
        var query = @"SELECT Id FROM CDK_HelpEmp WHERE BigID=@BigID";
        return GetExportedDataAsync<HelpEmployeeExportModel>(p, query, GetHelpEmployeePath, ct);
    }
    /// <summary>
    /// Same pattern, for the repair-order table and its cache path.
    /// </summary>
    public IAsyncEnumerable<RoExportModel> GetExportedRoAsync(IHasBigID p, CancellationToken ct)
    {
        // Selects only RONumber for this dealer.
        var query = @"SELECT RONumber FROM [CDK_SROD] WHERE BigID=@BigID";
        return GetExportedDataAsync<RoExportModel>(p, query, GetRoPath, ct);
    }
    #endregion

    #region Exporting data

    /// <summary>
    /// Hands the customer INSERT, the items and the customer path function to ExportAsync. The same
    /// SQL text serves every item.
    /// </summary>
    public async Task ExportCustomersAsync(
        IReadOnlyCollection<CustomerExportModel> items, CancellationToken ct)
    {
        // With ANSI_WARNINGS off, SQL Server truncates text that is too long for a column instead
        // of failing the statement. The setting is switched back on at the end of the same batch.
        // Dapper binds each @name to the item property of the same name, and the column and VALUES
        // lists pair up by position. A new column therefore needs an entry in both lists at the
        // same place and a matching property on CustomerExportModel.
        var sql = @"SET ANSI_WARNINGS OFF;
INSERT INTO [dbo].[CDK_Customer]
           ([BigID]
           ,[Address]
           ,[AddressSecondLine]
           ,[Birthdate]
           ,[BlockEMail]
           ,[BlockMail]
           ,[BlockPhone]
           ,[BusinessPhone]
           ,[BusinessPhoneExt]
           ,[Cellular]
           ,[City]
           ,[Comment]
           ,[CommentDate]
           ,[ContactMethod]
           ,[Country]
           ,[County]
           ,[CreditLimit]
           ,[CurrentDue]
           ,[CustNo]
           ,[DateAdded]
           ,[DeleteDataDate]
           ,[DeleteDataTime]
           ,[DriverLicenseExpDate]
           ,[DriverLicenseStOrProv]
           ,[Email]
           ,[Email2]
           ,[Email3]
           ,[EmailDesc]
           ,[EmailDesc2]
           ,[EmailDesc3]
           ,[Employer]
           ,[ErrorLevel]
           ,[ErrorMessage]
           ,[FirstName]
           ,[Gender]
           ,[HomeFax]
           ,[HomePhone]
           ,[HostItemID]
           ,[InsAgency]
           ,[InsAgent]
           ,[InsAgentAddress1]
           ,[InsAgentAddress2]
           ,[InsAgentCity]
           ,[InsAgentPhone]
           ,[InsAgentState]
           ,[InsAgentZipOrPostalCode]
           ,[InsCompany]
           ,[InsCompanyAddress1]
           ,[InsCompanyAddress2]
           ,[InsCompanyCity]
           ,[InsCompanyPhone]
           ,[InsCompanyState]
           ,[InsCompanyZipOrPostalCode]
           ,[InsPolicyExpDate]
           ,[InsPolicyNo]
           ,[InsVerifiedBy]
           ,[InsVerifiedDate]
           ,[Language]
           ,[LastName]
           ,[LastUpdated]
           ,[Mailability]
           ,[MiddleName]
           ,[Name1]
           ,[Name2Company]
           ,[Name2First]
           ,[Name2Last]
           ,[Name2Middle]
           ,[Name2Suffix]
           ,[Name2Title]
           ,[NameBalances1]
           ,[NameCode]
           ,[NameCompany]
           ,[NameSuffix]
           ,[NameTitle]
           ,[OptOutDate]
           ,[OptOutTime]
           ,[Over120Due]
           ,[Over30Due]
           ,[Over60Due]
           ,[Over90Due]
           ,[Pager]
           ,[PartsCounterCode]
           ,[PartsFlag]
           ,[PartsType]
           ,[PreferredContactDay]
           ,[PreferredContactMethod]
           ,[PreferredContactTime]
           ,[PreferredLanguage]
           ,[SaleType]
           ,[SecondaryHomePhone]
           ,[ServiceCustomer]
           ,[SpecInstructions]
           ,[SpecInstructions2]
           ,[SpecInstructions3]
           ,[SpecInstructions4]
           ,[SpecInstructions5]
           ,[State]
           ,[TaxCode]
           ,[Telephone]
           ,[TextMessageCarrier]
           ,[TextMessagePhone]
           ,[Title1]
           ,[ZipOrPostalCode])
     VALUES
           (@BigID
           ,@Address
           ,@AddressSecondLine
           ,@Birthdate
           ,@BlockEMail
           ,@BlockMail
           ,@BlockPhone
           ,@BusinessPhone
           ,@BusinessPhoneExt
           ,@Cellular
           ,@City
           ,@Comment
           ,@CommentDate
           ,@ContactMethod
           ,@Country
           ,@County
           ,@CreditLimit
           ,@CurrentDue
           ,@CustNo
           ,@DateAdded
           ,@DeleteDataDate
           ,@DeleteDataTime
           ,@DriverLicenseExpDate
           ,@DriverLicenseStOrProv
           ,@Email
           ,@Email2
           ,@Email3
           ,@EmailDesc
           ,@EmailDesc2
           ,@EmailDesc3
           ,@Employer
           ,@ErrorLevel
           ,@ErrorMessage
           ,@FirstName
           ,@Gender
           ,@HomeFax
           ,@HomePhone
           ,@HostItemID
           ,@InsAgency
           ,@InsAgent
           ,@InsAgentAddress1
           ,@InsAgentAddress2
           ,@InsAgentCity
           ,@InsAgentPhone
           ,@InsAgentState
           ,@InsAgentZipOrPostalCode
           ,@InsCompany
           ,@InsCompanyAddress1
           ,@InsCompanyAddress2
           ,@InsCompanyCity
           ,@InsCompanyPhone
           ,@InsCompanyState
           ,@InsCompanyZipOrPostalCode
           ,@InsPolicyExpDate
           ,@InsPolicyNo
           ,@InsVerifiedBy
           ,@InsVerifiedDate
           ,@Language
           ,@LastName
           ,@LastUpdated
           ,@Mailability
           ,@MiddleName
           ,@Name1
           ,@Name2Company
           ,@Name2First
           ,@Name2Last
           ,@Name2Middle
           ,@Name2Suffix
           ,@Name2Title
           ,@NameBalances1
           ,@NameCode
           ,@NameCompany
           ,@NameSuffix
           ,@NameTitle
           ,@OptOutDate
           ,@OptOutTime
           ,@Over120Due
           ,@Over30Due
           ,@Over60Due
           ,@Over90Due
           ,@Pager
           ,@PartsCounterCode
           ,@PartsFlag
           ,@PartsType
           ,@PreferredContactDay
           ,@PreferredContactMethod
           ,@PreferredContactTime
           ,@PreferredLanguage
           ,@SaleType
           ,@SecondaryHomePhone
           ,@ServiceCustomer
           ,@SpecInstructions
           ,@SpecInstructions2
           ,@SpecInstructions3
           ,@SpecInstructions4
           ,@SpecInstructions5
           ,@State
           ,@TaxCode
           ,@Telephone
           ,@TextMessageCarrier
           ,@TextMessagePhone
           ,@Title1
           ,@ZipOrPostalCode);
SET ANSI_WARNINGS ON;";

        // Passes the same path function that GetExportedCustomerAsync and DeleteAllCustomers use,
        // so all three work on one cache file per dealer.
        await ExportAsync(sql, items, GetCustomerPath, ct);
    }


    /// <summary>
    /// Employee rows carry only BigID, Id and Name.
    /// </summary>
    public async Task ExportEmployeesAsync(IReadOnlyCollection<HelpEmployeeExportModel> items,
    CancellationToken ct)
    {
        // Unlike the customer and repair-order inserts, this one does not switch ANSI_WARNINGS
        // off, so the connection's own setting decides what an over-long Name does.
        var sql = @"INSERT INTO CDK_HelpEmp (BigID, Id, Name) VALUES (@BigID, @Id, @Name);";
        // Uses the employee path function shared with GetExportedHelpEmployeeAsync and
        // DeleteAllEmployees.
        await ExportAsync(sql, items, GetHelpEmployeePath, ct);
    }

    /// <summary>
    /// Each item becomes one CDK_SROD row, inserted through ExportAsync with the repair-order path
    /// function.
    /// </summary>
    public async Task ExportRepairOrdersAsync(IReadOnlyCollection<RoExportModel> items, CancellationToken ct)
    {
        // Uses the same ANSI_WARNINGS wrapping as the customer insert. The column and VALUES lists
        // pair by position. Each @name, including the lowercase-prefixed ones, must match a
        // property on RoExportModel, because Dapper binds parameters by name.
        var sql = @"SET ANSI_WARNINGS OFF; 
INSERT INTO [CDK_SROD]
           ([BigID]
           ,[AddOnFlag]
           ,[Address]
           ,[ApptDate]
           ,[ApptFlag]
           ,[ApptTime]
           ,[BlockAutoMsg]
           ,[BookedDate]
           ,[BookedTime]
           ,[BookerNo]
           ,[Cashier]
           ,[CityStateZip]
           ,[ClosedDate]
           ,[ComebackFlag]
           ,[Comments]
           ,[ContactEmailAddress]
           ,[ContactPhoneNumber]
           ,[CustNo]
           ,[DeliveryDate]
           ,[EmailAddress]
           ,[EmailDesc]
           ,[EmailMultivalueCount]
           ,[ErrorLevel]
           ,[ErrorMessage]
           ,[EstComplDate]
           ,[EstComplTime]
           ,[HasCustPayFlag]
           ,[HasIntPayFlag]
           ,[HasWarrPayFlag]
           ,[HostItemID]
           ,[LastServiceDate]
           ,[LicenseNumber]
           ,[LotLocation]
           ,[Make]
           ,[MakeDesc]
           ,[Mileage]
           ,[MileageLastVisit]
           ,[MileageOut]
           ,[Model]
           ,[ModelDesc]
           ,[Name1]
           ,[Name2]
           ,[OpenDate]
           ,[OpenTime]
           ,[OrigPromisedDate]
           ,[OrigPromisedTime]
           ,[OrigWaiterFlag]
           ,[PhoneDesc]
           ,[PhoneExt]
           ,[PhoneMultivalueCount]
           ,[PhoneNumber]
           ,[PostedDate]
           ,[PriorityValue]
           ,[PromisedDate]
           ,[PromisedTime]
           ,[PurchaseOrderNo]
           ,[RONumber]
           ,[Remarks]
           ,[RentalFlag]
           ,[ServiceAdvisor]
           ,[SoldByDealerFlag]
           ,[SpecialCustFlag]
           ,[StatusCode]
           ,[StatusDesc]
           ,[TagNo]
           ,[VIN]
           ,[VehID]
           ,[VehicleColor]
           ,[VoidedDate]
           ,[WaiterFlag]
           ,[Year]
           ,[Zip]
           ,[dedActualAmount]
           ,[dedLaborAmount]
           ,[dedLaborType]
           ,[dedLineCodes]
           ,[dedMaximumAmount]
           ,[dedMultivalueCount]
           ,[dedPartsAmount]
           ,[dedSequenceNo]
           ,[disAppliedBy]
           ,[disClassOrType]
           ,[disDebitAccountNo]
           ,[disDebitControlNo]
           ,[disDebitTargetCo]
           ,[disDesc]
           ,[disDiscountID]
           ,[disLaborDiscount]
           ,[disLevel]
           ,[disLineCode]
           ,[disLopSeqNo]
           ,[disManagerOverride]
           ,[disMultivalueCount]
           ,[disOriginalDiscount]
           ,[disOverrideAmount]
           ,[disOverrideGPAmount]
           ,[disOverrideGPPercent]
           ,[disOverridePercent]
           ,[disOverrideTarget]
           ,[disPartsDiscount]
           ,[disSequenceNo]
           ,[disTotalDiscount]
           ,[disUserID]
           ,[feeCost]
           ,[feeFeeID]
           ,[feeLOPorPartFlag]
           ,[feeLOPorPartSeqNo]
           ,[feeLaborType]
           ,[feeLineCode]
           ,[feeMcdPercentage]
           ,[feeMultivalueCount]
           ,[feeOpCode]
           ,[feeOpCodeDesc]
           ,[feeSale]
           ,[feeSequenceNo]
           ,[feeType]
           ,[hrsActualHours]
           ,[hrsCost]
           ,[hrsFlagHours]
           ,[hrsHourType]
           ,[hrsLaborType]
           ,[hrsLineCode]
           ,[hrsMcdPercentage]
           ,[hrsMultivalueCount]
           ,[hrsOtherHours]
           ,[hrsPercentage]
           ,[hrsSale]
           ,[hrsSequenceNo]
           ,[hrsSoldHours]
           ,[hrsTechNo]
           ,[hrsTimeCardHours]
           ,[lbrActualHours]
           ,[lbrComebackFlag]
           ,[lbrComebackRO]
           ,[lbrComebackSA]
           ,[lbrComebackTech]
           ,[lbrCost]
           ,[lbrFlagHours]
           ,[lbrForcedShopCharge]
           ,[lbrLaborType]
           ,[lbrLineCode]
           ,[lbrMcdPercentage]
           ,[lbrMultivalueCount]
           ,[lbrOpCode]
           ,[lbrOpCodeDesc]
           ,[lbrOperationType]
           ,[lbrOtherHours]
           ,[lbrSale]
           ,[lbrSequenceNo]
           ,[lbrSoldHours]
           ,[lbrTechNo]
           ,[lbrTimeCardHours]
           ,[linActualWork]
           ,[linAddOnFlag]
           ,[linBookerNo]
           ,[linCampaignCode]
           ,[linCause]
           ,[linComebackFlag]
           ,[linComplaintCode]
           ,[linDispatchCode]
           ,[linEstDuration]
           ,[linLineCode]
           ,[linMultivalueCount]
           ,[linServiceRequest]
           ,[linStatusCode]
           ,[linStatusDesc]
           ,[linStoryEmployeeNo]
           ,[linStorySequenceNo]
           ,[linStoryText]
           ,[mlsCost]
           ,[mlsLaborType]
           ,[mlsLineCode]
           ,[mlsMcdPercentage]
           ,[mlsMultivalueCount]
           ,[mlsOpCode]
           ,[mlsOpCodeDesc]
           ,[mlsSale]
           ,[mlsSequenceNo]
           ,[mlsType]
           ,[payCPTotal]
           ,[payInsuranceFlag]
           ,[payMultivalueCount]
           ,[payPaymentAmount]
           ,[payPaymentCode]
           ,[payPaymentsMade]
           ,[prtBin1]
           ,[prtClass]
           ,[prtComp]
           ,[prtCompLineCode]
           ,[prtCoreCost]
           ,[prtCoreSale]
           ,[prtCost]
           ,[prtDesc]
           ,[prtEmployeeNo]
           ,[prtExtendedCost]
           ,[prtExtendedSale]
           ,[prtLaborSequenceNo]
           ,[prtLaborType]
           ,[prtLineCode]
           ,[prtList]
           ,[prtMcdPercentage]
           ,[prtMultivalueCount]
           ,[prtOutsideSalesmanNo]
           ,[prtPartNo]
           ,[prtQtyBackordered]
           ,[prtQtyFilled]
           ,[prtQtyOnHand]
           ,[prtQtyOrdered]
           ,[prtQtySold]
           ,[prtSale]
           ,[prtSequenceNo]
           ,[prtSource]
           ,[prtSpecialStatus]
           ,[prtUnitServiceCharge]
           ,[punAlteredFlag]
           ,[punDuration]
           ,[punLineCode]
           ,[punMultivalueCount]
           ,[punTechNo]
           ,[punTimeOff]
           ,[punTimeOn]
           ,[punWorkDate]
           ,[punWorkType]
           ,[rapApptID]
           ,[rapMultivalueCount]
           ,[totActualHours]
           ,[totCoreCost]
           ,[totCoreSale]
           ,[totDiscount]
           ,[totFlagHours]
           ,[totForcedShopCharge]
           ,[totLaborCost]
           ,[totLaborCount]
           ,[totLaborDiscount]
           ,[totLaborSale]
           ,[totLaborSalePostDed]
           ,[totLocalTax]
           ,[totLubeCost]
           ,[totLubeCount]
           ,[totLubeSale]
           ,[totMiscCost]
           ,[totMiscCount]
           ,[totMiscSale]
           ,[totMultivalueCount]
           ,[totOtherHours]
           ,[totPartsCost]
           ,[totPartsCount]
           ,[totPartsDiscount]
           ,[totPartsSale]
           ,[totPartsSalePostDed]
           ,[totPayType]
           ,[totRoCost]
           ,[totRoSale]
           ,[totRoSalePostDed]
           ,[totRoTax]
           ,[totShopChargeCost]
           ,[totShopChargeSale]
           ,[totSoldHours]
           ,[totStateTax]
           ,[totSubletCost]
           ,[totSubletCount]
           ,[totSubletSale]
           ,[totSupp2Tax]
           ,[totSupp3Tax]
           ,[totSupp4Tax]
           ,[totTimeCardHours]
           ,[warAuthorizationCode]
           ,[warClaimType]
           ,[warConditionCode]
           ,[warFailedPartNo]
           ,[warFailedPartsCount]
           ,[warFailureCode]
           ,[warLaborSequenceNo]
           ,[warLineCode]
           ,[warMultivalueCount])
     VALUES
           (@BigID
           ,@AddOnFlag
           ,@Address
           ,@ApptDate
           ,@ApptFlag
           ,@ApptTime
           ,@BlockAutoMsg
           ,@BookedDate
           ,@BookedTime
           ,@BookerNo
           ,@Cashier
           ,@CityStateZip
           ,@ClosedDate
           ,@ComebackFlag
           ,@Comments
           ,@ContactEmailAddress
           ,@ContactPhoneNumber
           ,@CustNo
           ,@DeliveryDate
           ,@EmailAddress
           ,@EmailDesc
           ,@EmailMultivalueCount
           ,@ErrorLevel
           ,@ErrorMessage
           ,@EstComplDate
           ,@EstComplTime
           ,@HasCustPayFlag
           ,@HasIntPayFlag
           ,@HasWarrPayFlag
           ,@HostItemID
           ,@LastServiceDate
           ,@LicenseNumber
           ,@LotLocation
           ,@Make
           ,@MakeDesc
           ,@Mileage
           ,@MileageLastVisit
           ,@MileageOut
           ,@Model
           ,@ModelDesc
           ,@Name1
           ,@Name2
           ,@OpenDate
           ,@OpenTime
           ,@OrigPromisedDate
           ,@OrigPromisedTime
           ,@OrigWaiterFlag
           ,@PhoneDesc
           ,@PhoneExt
           ,@PhoneMultivalueCount
           ,@PhoneNumber
           ,@PostedDate
           ,@PriorityValue
           ,@PromisedDate
           ,@PromisedTime
           ,@PurchaseOrderNo
           ,@RONumber
           ,@Remarks
           ,@RentalFlag
           ,@ServiceAdvisor
           ,@SoldByDealerFlag
           ,@SpecialCustFlag
           ,@StatusCode
           ,@StatusDesc
           ,@TagNo
           ,@VIN
           ,@VehID
           ,@VehicleColor
           ,@VoidedDate
           ,@WaiterFlag
           ,@Year
           ,@Zip
           ,@dedActualAmount
           ,@dedLaborAmount
           ,@dedLaborType
           ,@dedLineCodes
           ,@dedMaximumAmount
           ,@dedMultivalueCount
           ,@dedPartsAmount
           ,@dedSequenceNo
           ,@disAppliedBy
           ,@disClassOrType
           ,@disDebitAccountNo
           ,@disDebitControlNo
           ,@disDebitTargetCo
           ,@disDesc
           ,@disDiscountID
           ,@disLaborDiscount
           ,@disLevel
           ,@disLineCode
           ,@disLopSeqNo
           ,@disManagerOverride
           ,@disMultivalueCount
           ,@disOriginalDiscount
           ,@disOverrideAmount
           ,@disOverrideGPAmount
           ,@disOverrideGPPercent
           ,@disOverridePercent
           ,@disOverrideTarget
           ,@disPartsDiscount
           ,@disSequenceNo
           ,@disTotalDiscount
           ,@disUserID
           ,@feeCost
           ,@feeFeeID
           ,@feeLOPorPartFlag
           ,@feeLOPorPartSeqNo
           ,@feeLaborType
           ,@feeLineCode
           ,@feeMcdPercentage
           ,@feeMultivalueCount
           ,@feeOpCode
           ,@feeOpCodeDesc
           ,@feeSale
           ,@feeSequenceNo
           ,@feeType
           ,@hrsActualHours
           ,@hrsCost
           ,@hrsFlagHours
           ,@hrsHourType
           ,@hrsLaborType
           ,@hrsLineCode
           ,@hrsMcdPercentage
           ,@hrsMultivalueCount
           ,@hrsOtherHours
           ,@hrsPercentage
           ,@hrsSale
           ,@hrsSequenceNo
           ,@hrsSoldHours
           ,@hrsTechNo
           ,@hrsTimeCardHours
           ,@lbrActualHours
           ,@lbrComebackFlag
           ,@lbrComebackRO
           ,@lbrComebackSA
           ,@lbrComebackTech
           ,@lbrCost
           ,@lbrFlagHours
           ,@lbrForcedShopCharge
           ,@lbrLaborType
           ,@lbrLineCode
           ,@lbrMcdPercentage
           ,@lbrMultivalueCount
           ,@lbrOpCode
           ,@lbrOpCodeDesc
           ,@lbrOperationType
           ,@lbrOtherHours
           ,@lbrSale
           ,@lbrSequenceNo
           ,@lbrSoldHours
           ,@lbrTechNo
           ,@lbrTimeCardHours
           ,@linActualWork
           ,@linAddOnFlag
           ,@linBookerNo
           ,@linCampaignCode
           ,@linCause
           ,@linComebackFlag
           ,@linComplaintCode
           ,@linDispatchCode
           ,@linEstDuration
           ,@linLineCode
           ,@linMultivalueCount
           ,@linServiceRequest
           ,@linStatusCode
           ,@linStatusDesc
           ,@linStoryEmployeeNo
           ,@linStorySequenceNo
           ,@linStoryText
           ,@mlsCost
           ,@mlsLaborType
           ,@mlsLineCode
           ,@mlsMcdPercentage
           ,@mlsMultivalueCount
           ,@mlsOpCode
           ,@mlsOpCodeDesc
           ,@mlsSale
           ,@mlsSequenceNo
           ,@mlsType
           ,@payCPTotal
           ,@payInsuranceFlag
           ,@payMultivalueCount
           ,@payPaymentAmount
           ,@payPaymentCode
           ,@payPaymentsMade
           ,@prtBin1
           ,@prtClass
           ,@prtComp
           ,@prtCompLineCode
           ,@prtCoreCost
           ,@prtCoreSale
           ,@prtCost
           ,@prtDesc
           ,@prtEmployeeNo
           ,@prtExtendedCost
           ,@prtExtendedSale
           ,@prtLaborSequenceNo
           ,@prtLaborType
           ,@prtLineCode
           ,@prtList
           ,@prtMcdPercentage
           ,@prtMultivalueCount
           ,@prtOutsideSalesmanNo
           ,@prtPartNo
           ,@prtQtyBackordered
           ,@prtQtyFilled
           ,@prtQtyOnHand
           ,@prtQtyOrdered
           ,@prtQtySold
           ,@prtSale
           ,@prtSequenceNo
           ,@prtSource
           ,@prtSpecialStatus
           ,@prtUnitServiceCharge
           ,@punAlteredFlag
           ,@punDuration
           ,@punLineCode
           ,@punMultivalueCount
           ,@punTechNo
           ,@punTimeOff
           ,@punTimeOn
           ,@punWorkDate
           ,@punWorkType
           ,@rapApptID
           ,@rapMultivalueCount
           ,@totActualHours
           ,@totCoreCost
           ,@totCoreSale
           ,@totDiscount
           ,@totFlagHours
           ,@totForcedShopCharge
           ,@totLaborCost
           ,@totLaborCount
           ,@totLaborDiscount
           ,@totLaborSale
           ,@totLaborSalePostDed
           ,@totLocalTax
           ,@totLubeCost
           ,@totLubeCount
           ,@totLubeSale
           ,@totMiscCost
           ,@totMiscCount
           ,@totMiscSale
           ,@totMultivalueCount
           ,@totOtherHours
           ,@totPartsCost
           ,@totPartsCount
           ,@totPartsDiscount
           ,@totPartsSale
           ,@totPartsSalePostDed
           ,@totPayType
           ,@totRoCost
           ,@totRoSale
           ,@totRoSalePostDed
           ,@totRoTax
           ,@totShopChargeCost
           ,@totShopChargeSale
           ,@totSoldHours
           ,@totStateTax
           ,@totSubletCost
           ,@totSubletCount
           ,@totSubletSale
           ,@totSupp2Tax
           ,@totSupp3Tax
           ,@totSupp4Tax
           ,@totTimeCardHours
           ,@warAuthorizationCode
           ,@warClaimType
           ,@warConditionCode
           ,@warFailedPartNo
           ,@warFailedPartsCount
           ,@warFailureCode
           ,@warLaborSequenceNo
           ,@warLineCode
           ,@warMultivalueCount) 
SET ANSI_WARNINGS ON;";

        // Passes GetRoPath, the same path function that GetExportedRoAsync and
        // DeleteAllRepairOrders use.
        await ExportAsync(sql, items, GetRoPath, ct);

    }
    #endregion


    /// <summary>
    /// Removes this dealer's repair-order cache file, then every CDK_SROD row with its BigID. It
    /// returns the number of rows deleted, which is 0 when none existed.
    /// </summary>
    public async Task<int> DeleteAllRepairOrders(IHasBigID p)
    {
        var filePath = GetRoPath(p.BigID);
        // The file goes first. If the DELETE below then fails, the file is already gone while the
        // rows remain.
        if (File.Exists(filePath)) File.Delete(filePath);
        using var connection = new SqlConnection(_autoRepairConnectionString);
        var sql = "DELETE FROM [CDK_SROD] WHERE BigID=@BigID";
        // p itself is the parameter object, so its BigID property supplies @BigID.
        return await connection.ExecuteAsync(sql, p);
    }

    /// <summary>
    /// Same order as DeleteAllRepairOrders: the employee cache file first, then this dealer's
    /// CDK_HelpEmp rows, returning the deleted-row count.
    /// </summary>
    public async Task<int> DeleteAllEmployees(IHasBigID p)
    {
        var filePath = GetHelpEmployeePath(p.BigID);
        // Exists is checked first, so a dealer with no cache file goes straight on to the row
        // delete.
        if (File.Exists(filePath)) File.Delete(filePath);
        using var connection = new SqlConnection(_autoRepairConnectionString);
        var sql = "DELETE FROM CDK_HelpEmp WHERE BigID=@BigID";
        return await connection.ExecuteAsync(sql, p);
    }

    /// <summary>
    /// Same order again: the customer cache file first, then this dealer's CDK_Customer rows,
    /// returning the deleted-row count.
    /// </summary>
    public async Task<int> DeleteAllCustomers(IHasBigID p)
    {
        var filePath = GetCustomerPath(p.BigID);
        if (File.Exists(filePath)) File.Delete(filePath);
        using var connection = new SqlConnection(_autoRepairConnectionString);
        var sql = "DELETE FROM CDK_Customer WHERE BigID=@BigID";
        // p's BigID property binds @BigID, so only that dealer's customers are deleted.
        return await connection.ExecuteAsync(sql, p);
    }
}
