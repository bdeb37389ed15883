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
CREATE TABLE AllDataOnline_RO (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    DocumentId bigint NOT NULL,
    UpdatedOn bigint NULL,
    DocumentNumber nvarchar(50) NULL,
    DocumentType nvarchar(50) NULL,
    [Status] nvarchar(50) NULL,
    CustomerId bigint NULL,
    VehicleId bigint NULL,
    CreatedOn datetime2 NULL,
    LaborTotal decimal(18,2) NULL,
    PartsTotal decimal(18,2) NULL,
    Total decimal(18,2) NULL
)
GO
CREATE TABLE AllDataOnline_Customers (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    CustomerId bigint NOT NULL,
    [Name] nvarchar(200) NULL,
    Email nvarchar(200) NULL,
    Phone nvarchar(50) NULL,
    [Address] nvarchar(200) NULL,
    City nvarchar(100) NULL,
    [State] nvarchar(50) NULL,
    Zip nvarchar(20) NULL
)
GO
CREATE TABLE AllDataOnline_Vehicles (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    VehicleId bigint NOT NULL,
    CustomerId bigint NULL,
    [Year] int NULL,
    Make nvarchar(100) NULL,
    Model nvarchar(100) NULL,
    Vin nvarchar(50) NULL,
    LicensePlate nvarchar(50) NULL,
    Mileage int NULL
)
GO
CREATE TABLE AutoLeap_Customers (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    CustomerId nvarchar(50) NOT NULL,
    FirstName nvarchar(100) NULL,
    LastName nvarchar(100) NULL,
    Email nvarchar(200) NULL,
    Phone nvarchar(50) NULL,
    [Address] nvarchar(200) NULL,
    City nvarchar(100) NULL,
    [State] nvarchar(50) NULL,
    Zip nvarchar(20) NULL
)
GO
CREATE TABLE AutoLeap_Vehicles (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    VehicleId nvarchar(50) NOT NULL,
    CustomerId nvarchar(50) NULL,
    [Year] int NULL,
    Make nvarchar(100) NULL,
    Model nvarchar(100) NULL,
    Vin nvarchar(50) NULL,
    LicensePlate nvarchar(50) NULL,
    Mileage int NULL
)
GO
CREATE TABLE AutoLeap_RepairOrders (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    RepairOrderId nvarchar(50) NOT NULL,
    OrderNumber int NULL,
    [Status] nvarchar(50) NULL,
    CustomerId nvarchar(50) NULL,
    VehicleId nvarchar(50) NULL,
    InvoiceDate datetime2 NULL,
    Total decimal(18,2) NULL
)
GO
CREATE TABLE AutoLeap_Items (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    ItemId nvarchar(50) NOT NULL,
    RepairOrderId nvarchar(50) NOT NULL,
    [Type] nvarchar(50) NULL,
    [Name] nvarchar(500) NULL,
    Quantity decimal(18,2) NULL,
    Price decimal(18,2) NULL
)
GO
