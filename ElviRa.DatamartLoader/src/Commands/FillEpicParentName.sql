-- EpicParentDisplayId and EpicParentName: the display id and name of the parent epic, for epics
-- that have one.
update Epic set EpicParentDisplayId = Parent.EpicDisplayId, EpicParentName = Parent.EpicName
from Dim.Epic Epic
join Dim.Epic Parent on Parent.EpicKey = Epic.EpicParentKey
where Parent.EpicKey >= 0
