-- Drops every foreign key on the loader's tables (schemas Dim, Fact, Bridge, Tree and Config).
-- The loaders register their keys again while they load, and Foreigner recreates them after.
declare @sql nvarchar(max)
set @sql = N''
select @sql = @sql + N'alter table ' + quotename(schema_name(t.schema_id)) + N'.' + quotename(t.name)
	+ N' drop constraint ' + quotename(fk.name) + N';' + nchar(10)
from sys.foreign_keys fk
join sys.tables t on t.object_id = fk.parent_object_id
where schema_name(t.schema_id) in ('Dim', 'Fact', 'Bridge', 'Tree', 'Config')
exec sp_executesql @sql
