-- Drops the indexes that CreateIndexes makes (named IX_...) on the loader's tables, so a full
-- load writes into tables that carry only their primary keys.
declare @sql nvarchar(max)
set @sql = N''
select @sql = @sql + N'drop index ' + quotename(i.name) + N' on '
	+ quotename(schema_name(t.schema_id)) + N'.' + quotename(t.name) + N';' + nchar(10)
from sys.indexes i
join sys.tables t on t.object_id = i.object_id
where i.name like 'IX[_]%' and i.is_primary_key = 0 and i.is_unique_constraint = 0
and schema_name(t.schema_id) in ('Dim', 'Fact', 'Bridge')
exec sp_executesql @sql
