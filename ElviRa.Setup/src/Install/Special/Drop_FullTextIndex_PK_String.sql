-- Drops the full-text index on dbo.String that is keyed on PK_String, so the schema build can change
-- PK_String. Runs inside a RollbackBlock: a rollback re-creates the index on the same columns and
-- catalog.
declare @catalog sysname, @columns nvarchar(max)
select @catalog = c.name
	from sys.fulltext_indexes i join sys.fulltext_catalogs c on c.fulltext_catalog_id = i.fulltext_catalog_id
	where i.object_id = object_id('dbo.String')
select @columns = stuff((
	select ', ' + quotename(col.name)
	from sys.fulltext_index_columns ic join sys.columns col on col.object_id = ic.object_id and col.column_id = ic.column_id
	where ic.object_id = object_id('dbo.String')
	for xml path('')), 1, 2, '')
declare @undo nvarchar(max) = N'CREATE FULLTEXT INDEX ON dbo.String(' + @columns + N') KEY INDEX PK_String ON ' + quotename(@catalog)
exec #Rollback_Add @undo
GO
DROP FULLTEXT INDEX ON dbo.String
