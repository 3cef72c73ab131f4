-- Name/value settings; Setup records the datamart it feeds here.
CREATE TABLE dbo.SystemConfig (
	Name varchar(100) NOT NULL,
	Value nvarchar(4000) NULL
)
GO
