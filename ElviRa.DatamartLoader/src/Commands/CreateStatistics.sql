-- Creates single-column statistics on every column of the datamart's tables that has none yet;
-- columns that already have statistics are skipped, so this can run after every load.
exec sp_createstats
