-- OkrObjectiveCascadedFromDisplayId and OkrObjectiveCascadedFromName: the display id and name of
-- the objective this objective was cascaded from.
update Okr set
	OkrObjectiveCascadedFromDisplayId = CascadedFrom.OkrDisplayId,
	OkrObjectiveCascadedFromName = CascadedFrom.OkrName
from Dim.Okr Okr
join Dim.Okr CascadedFrom on CascadedFrom.OkrKey = Okr.OkrObjectiveCascadedFromKey
where CascadedFrom.OkrKey >= 0
