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
-- Shopware
CREATE TABLE Shopware_Customers (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    ShopId nvarchar(255) NULL,
    First_Name nvarchar(255) NULL,
    Last_Name nvarchar(255) NULL,
    Email nvarchar(255) NULL,
    Phone nvarchar(255) NULL,
    Address nvarchar(255) NULL,
    City nvarchar(255) NULL,
    State nvarchar(255) NULL,
    Zip nvarchar(255) NULL,
    Marketing_Ok bit NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_RepairOrders (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    Number int NULL,
    Shop_Id int NULL,
    Customer_Id int NULL,
    Vehicle_Id int NULL,
    Advisor_Id int NULL,
    Technician_Id int NULL,
    Status_Id int NULL,
    State nvarchar(255) NULL,
    Customer_Source nvarchar(255) NULL,
    Preferred_Contact_Type nvarchar(255) NULL,
    Odometer int NULL,
    Taxable bit NULL,
    Labor_Tax_Rate decimal(18,4) NULL,
    Part_Tax_Rate decimal(18,4) NULL,
    Hazmat_Tax_Rate decimal(18,4) NULL,
    Sublet_Tax_Rate decimal(18,4) NULL,
    Labor_Discount_Cents int NULL,
    Labor_Discount_Percentage decimal(18,4) NULL,
    Part_Discount_Cents int NULL,
    Part_Discount_Percentage decimal(18,4) NULL,
    Supply_Fee_Cents int NULL,
    Integrator_Tags nvarchar(max) NULL,
    Started_At nvarchar(255) NULL,
    Due_In_At nvarchar(255) NULL,
    Due_Out_At nvarchar(255) NULL,
    Closed_At nvarchar(255) NULL,
    Picked_Up_At nvarchar(255) NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_Services (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    ServicInvoiceUniqueID int NOT NULL,
    Title nvarchar(255) NULL,
    Comment nvarchar(max) NULL,
    Canned_Job_Id int NULL,
    Category_Id int NULL,
    Completed bit NULL,
    Completed_At nvarchar(255) NULL,
    Last_Completed_At nvarchar(255) NULL,
    Labor_Rate_Cents int NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_ServiceHazmats (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    ServiceID int NOT NULL,
    Name nvarchar(255) NULL,
    Quantity decimal(18,4) NULL,
    Fee_Cents int NULL,
    Taxable bit NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_ServiceInspections (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    ServiceID int NOT NULL,
    Name nvarchar(255) NULL,
    Detail nvarchar(max) NULL,
    State nvarchar(255) NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_ServiceLabors (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    ServiceID int NOT NULL,
    Name nvarchar(255) NULL,
    Hours decimal(18,4) NULL,
    Technician_Id int NULL,
    Taxable bit NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_ServiceSublets (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    ServiceID int NOT NULL,
    Name nvarchar(255) NULL,
    Description nvarchar(max) NULL,
    Provider nvarchar(255) NULL,
    Vendor_Id int NULL,
    Invoice_Number nvarchar(255) NULL,
    Invoice_Date nvarchar(255) NULL,
    Cost_Cents int NULL,
    Price_Cents int NULL,
    Taxable bit NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_PastRecommendations (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    Vehicle_Id int NULL,
    Description nvarchar(max) NULL,
    Approved bit NULL,
    Approval_Type nvarchar(255) NULL,
    Approval_At nvarchar(255) NULL,
    Approver_Id int NULL,
    Done bit NULL,
    Imported bit NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_Payments (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    InvoiceUniqueID int NULL,
    Payment_Type nvarchar(255) NULL,
    Amount_Cents int NULL,
    Notes nvarchar(max) NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
GO
CREATE TABLE Shopware_Vehicles (
    RowId int IDENTITY(1,1) PRIMARY KEY,
    BigID varchar(50) NOT NULL,
    Id int NOT NULL,
    CustomerId int NULL,
    Vin nvarchar(255) NULL,
    Year int NULL,
    Make nvarchar(255) NULL,
    Model nvarchar(255) NULL,
    Engine nvarchar(255) NULL,
    Created_At nvarchar(255) NULL,
    Updated_At nvarchar(255) NULL
)
-- VinDecoder: the VINs waiting to be decoded and the decoded results (Vin8: the first 8 characters,
-- Vin10: the 10th, the model year).
CREATE TABLE ACES_Vins (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Vin nvarchar(17) NOT NULL,
    Vin10 nvarchar(1) NOT NULL,
    Vin8 nvarchar(8) NOT NULL
)
GO
CREATE TABLE ACES_Info_From_API (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Vin8 nvarchar(8) NOT NULL,
    Vin10 nvarchar(1) NOT NULL,
    [Year] int NOT NULL,
    AMake nvarchar(100) NULL,
    AModel nvarchar(100) NULL,
    ASubModel nvarchar(200) NULL,
    Success bit NOT NULL
)
GO
CREATE PROCEDURE ACES_V8_Missing_Vins
AS
BEGIN
    SELECT DISTINCT v.Vin, v.Vin10, v.Vin8 FROM ACES_Vins v
    WHERE NOT EXISTS (SELECT 1 FROM ACES_Info_From_API i WHERE i.Vin8 = v.Vin8 AND i.Vin10 = v.Vin10)
END
GO
CREATE PROCEDURE ACES_Insert_Info_From_API
    @AMake nvarchar(100), @AModel nvarchar(100), @ASubModel nvarchar(200), @Success bit,
    @Vin10 nvarchar(1), @Vin8 nvarchar(8), @Year int
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM ACES_Info_From_API WHERE Vin8 = @Vin8 AND Vin10 = @Vin10)
        INSERT INTO ACES_Info_From_API (Vin8, Vin10, [Year], AMake, AModel, ASubModel, Success)
        VALUES (@Vin8, @Vin10, @Year, @AMake, @AModel, @ASubModel, @Success)
END
GO
