-- ThemePath: the names of the theme's ancestors and its own name, root first, separated by
-- a backslash, read from the Tree.ThemeParent closure table.
update Theme set ThemePath = left(stuff((
		select '\' + Ancestor.ThemeName
		from Tree.ThemeParent T
		join Dim.Theme Ancestor on Ancestor.ThemeKey = T.AncestorKey
		where T.DescendantKey = Theme.ThemeKey
		order by T.Distance desc
		for xml path(''), type).value('.', 'nvarchar(max)'), 1, 1, ''), 4000)
from Dim.Theme Theme
where Theme.ThemeKey >= 0
