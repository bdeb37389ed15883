-- CSI03: the scraped reviews.
CREATE TABLE KukuiReviewScrapingData (
    Id int IDENTITY(1,1) PRIMARY KEY,
    RequestURL nvarchar(max) NULL,
    Name nvarchar(200) NULL,
    [Date] nvarchar(50) NULL,
    Rating nvarchar(10) NULL,
    Comments nvarchar(max) NULL,
    AccountID int NOT NULL
)
GO
CREATE TABLE YelpScrapingData (
    Id int IDENTITY(1,1) PRIMARY KEY,
    RequestURL nvarchar(max) NULL,
    Name nvarchar(200) NULL,
    City nvarchar(100) NULL,
    [State] nvarchar(50) NULL,
    [Date] nvarchar(50) NULL,
    Rating nvarchar(10) NULL,
    Comments nvarchar(max) NULL,
    AccountID int NOT NULL
)
GO
