-- TeamCreatedByName and TeamLastModifiedByName: the names of the members who created and last
-- changed the team, read from Dim.Member once it is loaded.
update Team set
	TeamCreatedByName = CreatedBy.MemberName,
	TeamLastModifiedByName = LastModifiedBy.MemberName
from Dim.Team Team
left join Dim.Member CreatedBy on CreatedBy.MemberKey = Team.TeamCreatedByKey
left join Dim.Member LastModifiedBy on LastModifiedBy.MemberKey = Team.TeamLastModifiedByKey
where Team.TeamKey >= 0
