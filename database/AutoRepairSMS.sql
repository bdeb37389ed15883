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
