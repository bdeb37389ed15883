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
CREATE TABLE Protractor_Contacts (
    BigID varchar(50) NOT NULL,
    ID nvarchar(100) NOT NULL,
    LastModifiedTime datetime2 NOT NULL,
    FirstName nvarchar(200) NULL,
    LastName nvarchar(200) NULL,
    Company nvarchar(200) NULL,
    Address nvarchar(500) NULL,
    City nvarchar(200) NULL,
    Province nvarchar(100) NULL,
    PostalCode nvarchar(50) NULL,
    Phone nvarchar(100) NULL,
    Email nvarchar(200) NULL
)
GO
CREATE TABLE Protractor_Invoices (
    BigID varchar(50) NOT NULL,
    ID nvarchar(100) NOT NULL,
    LastModifiedTime datetime2 NOT NULL,
    InvoiceNumber nvarchar(100) NULL,
    ContactID nvarchar(100) NULL,
    ServiceItemID nvarchar(100) NULL,
    InvoiceTime datetime2 NULL,
    ServiceAdvisor nvarchar(200) NULL,
    Technician nvarchar(200) NULL,
    PartsTotal decimal(18,2) NULL,
    LaborTotal decimal(18,2) NULL,
    GrandTotal decimal(18,2) NULL
)
GO
CREATE TABLE Protractor_ServicePackages (
    BigID varchar(50) NOT NULL,
    ID nvarchar(100) NOT NULL,
    LastModifiedTime datetime2 NOT NULL,
    InvoiceID nvarchar(100) NULL,
    Title nvarchar(500) NULL,
    Description nvarchar(max) NULL,
    LaborHours decimal(18,2) NULL,
    Total decimal(18,2) NULL
)
GO
CREATE TABLE Protractor_ServiceItems (
    BigID varchar(50) NOT NULL,
    ID nvarchar(100) NOT NULL,
    LastModifiedTime datetime2 NOT NULL,
    ContactID nvarchar(100) NULL,
    VIN nvarchar(50) NULL,
    [Year] int NULL,
    Make nvarchar(100) NULL,
    Model nvarchar(100) NULL,
    PlateNumber nvarchar(50) NULL,
    Usage int NULL
)
GO
CREATE TABLE Protractor_Appointments (
    BigID varchar(50) NOT NULL,
    ID nvarchar(100) NOT NULL,
    LastModifiedTime datetime2 NOT NULL,
    ContactID nvarchar(100) NULL,
    ServiceItemID nvarchar(100) NULL,
    StartTime datetime2 NULL,
    EndTime datetime2 NULL,
    Description nvarchar(max) NULL
)
GO
CREATE TABLE Shop4D_Contacts (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    CustomerId nvarchar(100) NULL,
    ContactType nvarchar(50) NULL,
    ContactData nvarchar(200) NULL,
    Other nvarchar(200) NULL
)
GO
CREATE TABLE Shop4D_Customers (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    CustomerId nvarchar(100) NULL,
    CustomerFirstName nvarchar(200) NULL,
    CustomerLastName nvarchar(200) NULL,
    CustomerBusinessName nvarchar(200) NULL,
    Address nvarchar(500) NULL,
    City nvarchar(200) NULL,
    State nvarchar(50) NULL,
    Zip nvarchar(20) NULL
)
GO
CREATE TABLE Shop4D_Labors (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    RoNumber nvarchar(100) NULL,
    Description nvarchar(max) NULL,
    Technician nvarchar(200) NULL,
    Approved bit NULL,
    Hours decimal(18,2) NULL,
    Price decimal(18,2) NULL
)
GO
CREATE TABLE Shop4D_Parts (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    RoNumber nvarchar(100) NULL,
    Description nvarchar(max) NULL,
    Quantity decimal(18,2) NULL,
    Price decimal(18,2) NULL
)
GO
CREATE TABLE Shop4D_RepairOrders (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    RoNumber nvarchar(100) NULL,
    CustomerId nvarchar(100) NULL,
    VehicleId nvarchar(100) NULL,
    RoDate datetime2 NULL,
    PayDate datetime2 NULL,
    ServiceWriter nvarchar(200) NULL,
    Source nvarchar(200) NULL,
    PartsOnly bit NULL,
    Labor decimal(18,2) NULL,
    Parts decimal(18,2) NULL,
    DiscountLabor decimal(18,2) NULL,
    DiscountParts decimal(18,2) NULL
)
GO
CREATE TABLE Shop4D_Vehicles (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    VehicleId nvarchar(100) NULL,
    CustomerId nvarchar(100) NULL,
    Vin nvarchar(50) NULL,
    [Year] int NULL,
    Make nvarchar(100) NULL,
    Model nvarchar(100) NULL,
    License nvarchar(50) NULL,
    Mileage int NULL
)
GO
