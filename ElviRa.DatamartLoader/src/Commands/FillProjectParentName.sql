-- ProjectParentName: the name of the parent project, for projects that have one.
update Project set ProjectParentName = Parent.ProjectName
from Dim.Project Project
join Dim.Project Parent on Parent.ProjectKey = Project.ProjectParentKey
where Parent.ProjectKey >= 0
