-- AutoRepairSMSTransferInfo: the ShopBoss rows.
CREATE TABLE ShopBoss_RepairOrders (
    Id int IDENTITY(1,1) PRIMARY KEY,
    ROID int NOT NULL,
    CustomerID int NULL,
    VehID int NULL,
    TotalRO decimal(18,2) NULL,
    VehicleMiles int NULL,
    MilesOut int NULL,
    DateIn datetime2 NULL,
    TimeIn nvarchar(20) NULL,
    DiscountAmt decimal(18,2) NULL,
    Bigid varchar(50) NOT NULL
)
GO
CREATE TABLE ShopBoss_Customers (
    Id int IDENTITY(1,1) PRIMARY KEY,
    CustomerID int NOT NULL,
    CustomerFirst nvarchar(100) NULL,
    CustomerLast nvarchar(100) NULL,
    CustomerAddress nvarchar(200) NULL,
    CustomerCity nvarchar(100) NULL,
    CustomerState nvarchar(50) NULL,
    CustomerZip nvarchar(20) NULL,
    CustomerPhone nvarchar(50) NULL,
    CellPhone nvarchar(50) NULL,
    email nvarchar(200) NULL,
    Bigid varchar(50) NOT NULL
)
GO
CREATE TABLE ShopBoss_Vehicles (
    Id int IDENTITY(1,1) PRIMARY KEY,
    VehID int NOT NULL,
    CustomerID int NULL,
    VehYear nvarchar(10) NULL,
    VehMake nvarchar(100) NULL,
    VehModel nvarchar(100) NULL,
    VehLicense nvarchar(50) NULL,
    VehState nvarchar(50) NULL,
    Vin nvarchar(50) NULL,
    VehEngine nvarchar(100) NULL,
    Bigid varchar(50) NOT NULL
)
GO
CREATE TABLE ShopBoss_Parts (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    ShopID nvarchar(50) NULL,
    ROID int NOT NULL,
    PartNumber nvarchar(100) NULL,
    PartDesc nvarchar(max) NULL,
    Quantity decimal(18,2) NULL
)
GO
CREATE TABLE ShopBoss_Labors (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    ShopID nvarchar(50) NULL,
    ROID int NOT NULL,
    Labor nvarchar(max) NULL
)
GO
CREATE TABLE ShopBoss_Sublets (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    ShopID nvarchar(50) NULL,
    ROID int NOT NULL,
    SubletDesc nvarchar(max) NULL
)
GO
