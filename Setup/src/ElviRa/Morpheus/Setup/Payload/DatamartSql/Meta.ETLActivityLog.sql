-- One row per load run, written by the loader's LoadReporter.
CREATE TABLE Meta.ETLActivityLog (
	ID int IDENTITY(1,1) NOT NULL,
	Started datetime NOT NULL,
	Completed datetime NULL,
	Status varchar(4000) NULL
)
GO
