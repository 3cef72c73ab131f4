-- Rollback infrastructure for the steps that run before the database build's transaction.
-- A RollbackBlock opens a block (#Rollback_Begin); the statements of the block record how to undo
-- themselves (#Rollback_Add); a rollback runs those undo statements newest first (#Rollback_Apply)
-- and a commit forgets them (#Rollback_Drop). Everything lives in temp objects of this connection.
if object_id('tempdb..#Rollback') is null
	create table #Rollback(ID int identity primary key, Block int not null, UndoSql nvarchar(max) not null)
if object_id('tempdb..#RollbackBlock') is null
	create table #RollbackBlock(ID int identity primary key)
GO
if object_id('tempdb..#Rollback_Begin') is not null drop procedure #Rollback_Begin
GO
create procedure #Rollback_Begin as
	insert #RollbackBlock default values
GO
if object_id('tempdb..#Rollback_Add') is not null drop procedure #Rollback_Add
GO
create procedure #Rollback_Add @undo nvarchar(max) as
	insert #Rollback(Block, UndoSql) select max(ID), @undo from #RollbackBlock
GO
if object_id('tempdb..#Rollback_Apply') is not null drop procedure #Rollback_Apply
GO
create procedure #Rollback_Apply as
	declare @block int = (select max(ID) from #RollbackBlock), @id int, @sql nvarchar(max)
	while 1=1 begin
		select top 1 @id = ID, @sql = UndoSql from #Rollback where Block = @block order by ID desc
		if @@ROWCOUNT = 0 break
		exec (@sql)
		delete #Rollback where ID = @id
	end
	delete #RollbackBlock where ID = @block
GO
if object_id('tempdb..#Rollback_Drop') is not null drop procedure #Rollback_Drop
GO
create procedure #Rollback_Drop as
	declare @block int = (select max(ID) from #RollbackBlock)
	delete #Rollback where Block = @block
	delete #RollbackBlock where ID = @block
