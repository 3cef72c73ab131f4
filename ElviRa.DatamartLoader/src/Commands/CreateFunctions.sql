-- DateKeyToDate: the date a DateKey (yyyymmdd, as in Dim.Date) stands for; null for the
-- placeholder keys below 1.
create function dbo.DateKeyToDate (@DateKey int) returns date
as
begin
	return case when @DateKey > 0 then datefromparts(@DateKey / 10000, @DateKey / 100 % 100, @DateKey % 100) end
end
GO
-- DateToDateKey: the DateKey (yyyymmdd) of a date.
create function dbo.DateToDateKey (@Date datetime) returns int
as
begin
	return year(@Date) * 10000 + month(@Date) * 100 + day(@Date)
end
