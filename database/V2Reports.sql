-- V2Reports: the accounts and their review-site log-ins.
CREATE TABLE Accounts (
    AccountId int NOT NULL PRIMARY KEY,
    BigID varchar(50) NULL,
    AccountFullName nvarchar(200) NULL,
    ShopBossShopID nvarchar(50) NULL,
    ShopBossKey nvarchar(100) NULL
)
GO
CREATE TABLE AcnmSMLoginInfo (
    Id int IDENTITY(1,1) PRIMARY KEY,
    AccId int NULL,
    SMSite nvarchar(100) NULL,
    [Url] nvarchar(max) NULL,
    IsValid bit NOT NULL DEFAULT 1
)
GO
CREATE TABLE ScrapeURLParameters (
    Id int IDENTITY(1,1) PRIMARY KEY,
    ScrapeComponent nvarchar(100) NOT NULL,
    ScrapeParam nvarchar(100) NOT NULL,
    ScrapeValue nvarchar(max) NULL
)
GO
CREATE PROCEDURE Get_ScrapeURLParameters @ScrapeComponent nvarchar(100) AS
SELECT ScrapeParam, ScrapeValue FROM ScrapeURLParameters WHERE ScrapeComponent = @ScrapeComponent
GO
