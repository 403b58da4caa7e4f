# Each mode on 7z volumes made here, under Xvfb (make test).
set -e
t=$(mktemp -d) e="mono XiyouDownloader.exe"
head -c 300000 /dev/urandom >$t/f
(cd $t && 7zz a -v100k v/a.7z f && cd v && echo "[$(printf '"%s",' a.7z.* | sed 's/,$//')]" >files.json)
$e --x $t/v $t/x; cmp $t/f $t/x/f
mkdir $t/b; echo x >$t/b/a.001
$e --x $t/b $t/n && exit 1
mkdir $t/s; $e --shot $t/s; test -f $t/s/3.png
python3 -m http.server 8081 -b 127.0.0.1 -d $t/v & trap "kill $!" EXIT
sleep 1; $e --auto $t/i; cmp $t/f $t/i/f
echo 4 passed, 0 failed
