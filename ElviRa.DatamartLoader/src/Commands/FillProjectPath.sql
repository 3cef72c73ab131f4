-- ProjectPath: the names of the project's ancestors and its own name, root first, separated by
-- a backslash, read from the Tree.ProjectParent closure table.
update Project set ProjectPath = left(stuff((
		select '\' + Ancestor.ProjectName
		from Tree.ProjectParent T
		join Dim.Project Ancestor on Ancestor.ProjectKey = T.AncestorKey
		where T.DescendantKey = Project.ProjectKey
		order by T.Distance desc
		for xml path(''), type).value('.', 'nvarchar(max)'), 1, 1, ''), 4000)
from Dim.Project Project
where Project.ProjectKey >= 0
