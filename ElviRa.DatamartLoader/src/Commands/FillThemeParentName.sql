-- ThemeParentDisplayId and ThemeParentName: the display id and name of the parent theme, for themes
-- that have one.
update Theme set ThemeParentDisplayId = Parent.ThemeDisplayId, ThemeParentName = Parent.ThemeName
from Dim.Theme Theme
join Dim.Theme Parent on Parent.ThemeKey = Theme.ThemeParentKey
where Parent.ThemeKey >= 0
