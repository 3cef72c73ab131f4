-- Name/value settings; Setup records Version and Product here.
CREATE TABLE dbo.SystemConfig (
	Name varchar(100) NOT NULL,
	Value nvarchar(4000) NULL
)
GO
