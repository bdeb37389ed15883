-- AutoRepairSMS: the shop systems' log-ins, the sync checkpoints and the exported rows.
CREATE TABLE OnlineSmsCredentials (
    Id int IDENTITY(1,1) PRIMARY KEY,
    ApplicationName nvarchar(50) NOT NULL,
    BigID varchar(50) NOT NULL,
    Username nvarchar(200) NULL,
    [Password] nvarchar(200) NULL,
    URL nvarchar(500) NULL,
    Other1 nvarchar(500) NULL,
    Other2 nvarchar(500) NULL,
    Other3 nvarchar(500) NULL
)
GO
CREATE TABLE LastUpdateOnlineSms (
    Id int IDENTITY(1,1) PRIMARY KEY,
    AppName nvarchar(50) NOT NULL,
    BigID varchar(50) NOT NULL,
    TableName nvarchar(100) NOT NULL,
    LastUpdatedOn datetime2 NULL
)
GO
CREATE TABLE VastOnline_RO (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Acct nvarchar(50) NULL,
    VehicleID int NULL,
    Document nvarchar(50) NOT NULL,
    DateUpdated datetime2 NULL,
    [DateTime] datetime2 NULL,
    Goods decimal(18,2) NULL,
    TotalLabour decimal(18,2) NULL,
    TotalTax decimal(18,2) NULL,
    Deposit decimal(18,2) NULL,
    PaymentBatch nvarchar(50) NULL,
    PromiseDate datetime2 NULL,
    TransactionTypeId int NULL,
    CustName nvarchar(200) NULL,
    [Year] nvarchar(10) NULL,
    Make nvarchar(100) NULL,
    Model nvarchar(100) NULL,
    RegNo nvarchar(50) NULL,
    Branch nvarchar(50) NULL,
    StartDate datetime2 NULL,
    HoursPlanned decimal(18,2) NULL,
    Reason nvarchar(max) NULL,
    AwStatus nvarchar(50) NULL,
    [Status] nvarchar(50) NULL,
    ReservedInvoice nvarchar(50) NULL,
    StatusCode nvarchar(50) NULL,
    Stmt nvarchar(50) NULL,
    NationalAcct nvarchar(50) NULL,
    Climit decimal(18,2) NULL,
    CreditLimitPercent decimal(18,2) NULL,
    Balances decimal(18,2) NULL,
    CreatedByEmployee nvarchar(100) NULL,
    ObjectState int NULL,
    Tel nvarchar(50) NULL,
    CreditLimitType nvarchar(50) NULL,
    BigID varchar(50) NOT NULL
)
GO
CREATE TABLE VastOnline_Customers (
    Id int IDENTITY(1,1) PRIMARY KEY,
    CustomerID nvarchar(50) NOT NULL,
    LastModifiedDate datetime2 NULL,
    [Name] nvarchar(200) NULL,
    Address1 nvarchar(200) NULL,
    Address2 nvarchar(200) NULL,
    City nvarchar(100) NULL,
    [State] nvarchar(50) NULL,
    Zip nvarchar(20) NULL,
    Phone1 nvarchar(50) NULL,
    Phone2 nvarchar(50) NULL,
    Phone3 nvarchar(50) NULL,
    Email1 nvarchar(200) NULL,
    Email2 nvarchar(200) NULL,
    BigID varchar(50) NOT NULL
)
GO
CREATE TABLE VastOnline_Vehicles (
    Id int IDENTITY(1,1) PRIMARY KEY,
    VehicleID int NOT NULL,
    [Year] nvarchar(10) NULL,
    Make nvarchar(100) NULL,
    Model nvarchar(100) NULL,
    SubModel nvarchar(100) NULL,
    Mileage int NULL,
    [State] nvarchar(50) NULL,
    VehicleNo nvarchar(50) NULL,
    Engine nvarchar(100) NULL,
    License nvarchar(50) NULL,
    Vin nvarchar(50) NULL,
    DateCreated datetime2 NULL,
    BigID varchar(50) NOT NULL
)
GO
