XiyouDownloader.exe: src/*.cs stubs/*
	mcs -t:winexe -out:$@ -r:System.Windows.Forms,System.Drawing,System.Web.Extensions -resource:stubs/7zxa.dll,7zxa.dll src/*.cs stubs/*.cs
test: XiyouDownloader.exe
	xvfb-run -a bash test.sh
