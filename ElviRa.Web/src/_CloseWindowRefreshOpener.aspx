<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<body>
	<script type="text/javascript">
		if(window.opener && !window.opener.closed) window.opener.location.reload();
		window.close();
	</script>
</body>
</html>
