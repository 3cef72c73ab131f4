-- EpicPath: the names of the epic's ancestors and its own name, root first, separated by
-- a backslash, read from the Tree.EpicParent closure table.
update Epic set EpicPath = left(stuff((
		select '\' + Ancestor.EpicName
		from Tree.EpicParent T
		join Dim.Epic Ancestor on Ancestor.EpicKey = T.AncestorKey
		where T.DescendantKey = Epic.EpicKey
		order by T.Distance desc
		for xml path(''), type).value('.', 'nvarchar(max)'), 1, 1, ''), 4000)
from Dim.Epic Epic
where Epic.EpicKey >= 0
