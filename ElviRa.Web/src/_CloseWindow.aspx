<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<body>
	<script type="text/javascript">window.close();</script>
</body>
</html>
