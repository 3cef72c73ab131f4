-- Indexes every foreign key column of the loader's tables (schemas Dim, Fact and Bridge), one
-- nonclustered index named IX_<table>_<column> each. Indexes that already exist are kept, so an
-- incremental load, which drops none, can run this again.
declare @sql nvarchar(max)
set @sql = N''
select @sql = @sql + N'create nonclustered index ' + quotename(IndexName) + N' on '
	+ quotename(SchemaName) + N'.' + quotename(TableName) + N' (' + quotename(ColumnName) + N');' + nchar(10)
from (
	select distinct
		SchemaName = schema_name(t.schema_id),
		TableName = t.name,
		ColumnName = c.name,
		IndexName = left('IX_' + t.name + '_' + c.name, 128),
		TableId = t.object_id
	from sys.foreign_key_columns fkc
	join sys.tables t on t.object_id = fkc.parent_object_id
	join sys.columns c on c.object_id = fkc.parent_object_id and c.column_id = fkc.parent_column_id
	where schema_name(t.schema_id) in ('Dim', 'Fact', 'Bridge')
) ForeignKeyColumn
where not exists (select * from sys.indexes i where i.object_id = TableId and i.name = IndexName)
exec sp_executesql @sql
