-- PrimaryWorkitemSplitFromDisplayId and PrimaryWorkitemSplitFromName: the display id and name of
-- the work item this one was split from, for work items split from another.
update Workitem set
	PrimaryWorkitemSplitFromDisplayId = SplitFrom.PrimaryWorkitemDisplayId,
	PrimaryWorkitemSplitFromName = SplitFrom.PrimaryWorkitemName
from Dim.PrimaryWorkitem Workitem
join Dim.PrimaryWorkitem SplitFrom on SplitFrom.PrimaryWorkitemKey = Workitem.PrimaryWorkitemSplitFromKey
where SplitFrom.PrimaryWorkitemKey >= 0
