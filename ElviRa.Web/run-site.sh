#!/bin/sh
# Lays out the web application's site folder from the build output and serves it on Mono:
# nginx on 127.0.0.1:$PORT passes every request to fastcgi-mono-server4 (TCP 127.0.0.1:$FCGI_PORT).
# Installs nothing; needs Debian's nginx, mono-fastcgi-server4 and mono-complete (with
# libmono-microsoft-web-infrastructure1.0-cil), and a built ElviRa.Web (dotnet build ElviRa.Web.csproj).
#   run-site.sh [start|stop|layout]   SITE, BIN, PORT, FCGI_PORT, MODULES override the defaults below;
#   layout only lays out the site folder (the view check in tests/ElviRa.Web.Tests uses it).
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
SITE=${SITE:-$HERE/bin/site}
BIN=${BIN:-$HERE/bin/Debug}
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=$SITE.run

stop() {
	for p in nginx fastcgi; do
		if [ -f "$RUN/$p.pid" ]; then kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true; rm -f "$RUN/$p.pid"; fi
	done
}

if [ "$1" = stop ]; then stop; exit 0; fi
[ -f "$BIN/ElviRa.Web.dll" ] || { echo "no $BIN/ElviRa.Web.dll: build ElviRa.Web first" >&2; exit 1; }
stop

# Site root: configuration, the data files the start reads, the views, bin/.
mkdir -p "$SITE/bin" "$SITE/Views" "$SITE/Entities" "$SITE/Strings" "$SITE/App_Data" "$RUN"
cp "$HERE/Web.config" "$HERE/Global.asax" "$SITE/"
cp "$HERE"/src/Config/Profile/*.xml "$SITE/"
for v in "$HERE"/src/Views "$HERE"/src/*/Views "$HERE"/src/Projects/*/*/Views; do
	[ -d "$v" ] && (cd "$v" && find . -name '*.cshtml' -exec cp -n --parents {} "$SITE/Views/" \;)
done
# First-commit views kept outside a Views folder, laid where their controllers look (Timeline,
# IterationScheduling, Issue), and the Web Forms pages at the root where the code names them.
for v in "$HERE"/src/ElviRa.Web/App_Code/Razor/Views "$HERE"/src/ElviRa.Web/10a_Archive-QA1/_Views; do
	(cd "$v" && find . -name '*.cshtml' -exec cp -n --parents {} "$SITE/Views/" \;)
done
cp "$HERE"/src/*.aspx "$SITE/"
# Mono finds files case-sensitively (MONO_IOMAP no longer maps names): a view file named in lower
# case is laid out also under the spelling of the controller action it serves (page -> Page).
find "$SITE/Views" -name '[a-z]*.cshtml' | while read -r f; do
	a=$(grep -rhoiE "Result $(basename "$f" .cshtml)\(" "$HERE/src/Controllers" | head -n1 | sed 's/.* //; s/($//')
	if [ -n "$a" ] && [ ! -e "$(dirname "$f")/$a.cshtml" ]; then cp "$f" "$(dirname "$f")/$a.cshtml"; fi
done
cp "$BIN"/*.dll "$SITE/bin/"
# Web modules (ElviRa.Module.*), found in bin by name, when built.
for m in ${MODULES-ElviRa.Module ElviRa.Module.ApiRateLimit ElviRa.Module.SlackIntegration}; do
	cp "$HERE/../$m"/bin/Debug/ElviRa.Module*.dll "$SITE/bin/" 2>/dev/null || true
	cp -n "$HERE/../$m"/bin/Debug/*.dll "$SITE/bin/" 2>/dev/null || true
done
# This instance's own settings (overriding Web.config): a ticket signing key, as the installer makes one.
if [ ! -f "$SITE/user.config" ]; then
	key=$(od -An -tx1 -N32 /dev/urandom | tr -d ' \n')
	printf '<appSettings>\n  <add key="ElviRa.Web.Authenticator.SigningKey" value="%s" />\n</appSettings>\n' "$key" > "$SITE/user.config"
fi
if [ "$1" = layout ]; then exit 0; fi

cat > "$RUN/nginx.conf" <<EOF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
	access_log $RUN/nginx-access.log;
	client_body_temp_path $RUN/body;
	fastcgi_temp_path $RUN/fastcgi;
	proxy_temp_path $RUN/proxy;
	uwsgi_temp_path $RUN/uwsgi;
	scgi_temp_path $RUN/scgi;
	client_max_body_size 4m;
	server {
		listen 127.0.0.1:$PORT;
		root $SITE;
		location / {
			include /etc/nginx/fastcgi_params;
			# Path info after the handler's file name (rest-1.v1/Data/Story, pdf.v1/..., X.mvc/action).
			fastcgi_split_path_info ^(.+?\.(?:v1|img|mvc|aspx|ashx|axd))(/.*)\$;
			fastcgi_param PATH_INFO \$fastcgi_path_info;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
		}
	}
}
EOF

MONO_IOMAP=all nohup fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:$FCGI_PORT \
	--printlog --loglevels=Standard > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -c "$RUN/nginx.conf"
echo "http://127.0.0.1:$PORT/ (site $SITE; logs in $RUN, $SITE/App_Data; stop: $0 stop)"
