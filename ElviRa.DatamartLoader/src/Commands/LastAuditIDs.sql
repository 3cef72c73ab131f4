-- One row per local day that has audits: the day's DateKey (yyyymmdd) and the last Audit ID of
-- that day, counting only audits up to the moment's Audit ID; newest days first, at most the day
-- limit of them. Parameters in order: day limit, time zone offset in hours, the moment's Audit ID,
-- time zone offset in hours.
select top (?) DateKey, LastAuditID
from (
	select
		DateKey = convert(int, convert(char(8), DateAdd(hh, ?, ChangeDateUTC), 112)),
		LastAuditID = ID
	from Audit
	where ID in (
		select max(ID)
		from Audit
		where ID <= ?
		group by DateDiff(D, 0, DateAdd(hh, ?, ChangeDateUTC)))
) LastAuditPerDay
order by DateKey desc
