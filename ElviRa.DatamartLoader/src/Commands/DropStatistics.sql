-- Drops the user-created statistics (those CreateStatistics makes) on the loader's tables before
-- a full load; index statistics and automatic statistics stay.
declare @sql nvarchar(max)
set @sql = N''
select @sql = @sql + N'drop statistics ' + quotename(schema_name(t.schema_id)) + N'.' + quotename(t.name)
	+ N'.' + quotename(s.name) + N';' + nchar(10)
from sys.stats s
join sys.tables t on t.object_id = s.object_id
where s.user_created = 1
and schema_name(t.schema_id) in ('Dim', 'Fact', 'Bridge', 'Tree', 'Config')
exec sp_executesql @sql
