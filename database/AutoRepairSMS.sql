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
