using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Server;
using UnityEngine;
using Xunit;

[Collection ("Engine")]
public class StartupTests
{
	static StandInServer Serve (string root)
	{
		StandInServer s = new StandInServer (Path.Combine (root, "www"));
		Directory.CreateDirectory (s.folder);
		s.Start ();
		return s;
	}

	static DortaviaEvent Load (ResTempData d)
	{
		DortaviaEvent got = null;
		DortaviaLoader loader = new DortaviaLoader ();
		loader.addEventListener (DortaviaEventEnum.onCompleteEvent, e => got = e);
		loader.addEventListener (DortaviaEventEnum.onErrorEvent, e => got = e);
		loader.load (d);
		for (int i = 0; i < 500 && got == null; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (2);
		}
		return got;
	}

	[Fact]
	public void LoaderFetchesSavesUnzipsAndFails ()
	{
		string root = Engine.Fresh ();
		StandInServer s = Serve (root);
		using (ZipArchive z = ZipFile.Open (Path.Combine (s.folder, "a.zip"), ZipArchiveMode.Create))
			using (StreamWriter w = new StreamWriter (z.CreateEntry ("in/a.json").Open ()))
				w.Write ("[1]");
		ResTempData d = DortaviaUITools.createDeleteData ();
		d.url = s.url + "a.zip?3";
		d.clientURL = Path.Combine (root, "c", "a.zip");
		DortaviaEvent e = Load (d);
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, e.name);
		Assert.Same (d, e.data);
		d = DortaviaUITools.createDeleteData ();
		d.url = Path.Combine (root, "c", "a.zip");
		d.clientURL = Path.Combine (root, "c");
		Load (d);
		d = DortaviaUITools.createDeleteData ();
		d.url = Path.Combine (root, "c", "in", "a.json");
		d.type = U3dObjectEnum.TextAsset_t;
		Assert.Equal ("[1]", ((DortaviaLoader)Load (d).target).getText ());
		d = DortaviaUITools.createDeleteData ();
		d.url = s.url + "none.xml";
		Assert.Equal (DortaviaEventEnum.onErrorEvent, Load (d).name);
		s.Stop ();
	}
}
