-- OkrKeyResultObjectiveDisplayId and OkrKeyResultObjectiveName: the display id and name of the
-- objective a key result belongs to.
update Okr set
	OkrKeyResultObjectiveDisplayId = Objective.OkrDisplayId,
	OkrKeyResultObjectiveName = Objective.OkrName
from Dim.Okr Okr
join Dim.Okr Objective on Objective.OkrKey = Okr.OkrKeyResultObjectiveKey
where Objective.OkrKey >= 0
