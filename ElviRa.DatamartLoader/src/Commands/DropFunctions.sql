-- Drops the datamart's functions that CreateFunctions makes.
if object_id('dbo.DateKeyToDate') is not null drop function dbo.DateKeyToDate
if object_id('dbo.DateToDateKey') is not null drop function dbo.DateToDateKey
