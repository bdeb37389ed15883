-- CSI03: the scraped reviews.
CREATE TABLE LastUpdateOnlineSms (
    Id int IDENTITY(1,1) PRIMARY KEY,
    AppName nvarchar(50) NOT NULL,
    BigID varchar(50) NOT NULL,
    TableName nvarchar(100) NOT NULL,
    LastUpdatedOn datetime2 NULL
)
GO
CREATE TABLE GoogleReviewScrapingData (
    Id int IDENTITY(1,1) PRIMARY KEY,
    RequestURL nvarchar(max) NULL,
    Name nvarchar(200) NOT NULL,
    [Date] nvarchar(100) NULL,
    Rating nvarchar(20) NULL,
    Comments nvarchar(max) NULL,
    AccountID int NOT NULL
)
GO
CREATE TABLE AutoVitalsScrapingData (
    Id int IDENTITY(1,1) PRIMARY KEY,
    RequestURL nvarchar(max) NULL,
    Name nvarchar(200) NOT NULL,
    City nvarchar(100) NULL,
    [State] nvarchar(50) NULL,
    Vehicle nvarchar(200) NULL,
    [Service] nvarchar(500) NULL,
    [Date] nvarchar(100) NULL,
    Rating nvarchar(20) NULL,
    Comments nvarchar(max) NULL,
    AccountID int NOT NULL
)
GO
CREATE TABLE KukuiReviewScrapingData (
    Id int IDENTITY(1,1) PRIMARY KEY,
    RequestURL nvarchar(max) NULL,
    Name nvarchar(200) NOT NULL,
    [Date] nvarchar(100) NULL,
    Rating nvarchar(20) NULL,
    Comments nvarchar(max) NULL,
    AccountID int NOT NULL
)
GO
CREATE TABLE YelpScrapingData (
    Id int IDENTITY(1,1) PRIMARY KEY,
    RequestURL nvarchar(max) NULL,
    Name nvarchar(200) NOT NULL,
    City nvarchar(100) NULL,
    [State] nvarchar(50) NULL,
    [Date] nvarchar(100) NULL,
    Rating nvarchar(20) NULL,
    Comments nvarchar(max) NULL,
    AccountID int NOT NULL
)
GO
