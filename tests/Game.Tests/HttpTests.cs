using System.Collections.Generic;
using System.IO;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

[Collection ("Engine")]
public class HttpTests
{
	static StandInServer Serve ()
	{
		string root = Engine.Fresh ();
		StandInServer s = new StandInServer (Path.Combine (root, "www"));
		Directory.CreateDirectory (s.folder);
		File.WriteAllText (Path.Combine (s.folder, "ver.txt"), "v1");
		s.Start ();
		return s;
	}

	static List<DortaviaEvent> Listen (DortaviaDyMonoBehaviour http)
	{
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		http.addEventListener (DortaviaEventEnum.onCompleteEvent, got.Add);
		http.addEventListener (DortaviaEventEnum.onErrorEvent, got.Add);
		return got;
	}

	static DortaviaEvent Wait (List<DortaviaEvent> got)
	{
		for (int i = 0; i < 1000 && got.Count == 0; i++) {
			PlayerLoop.Frame ();
			Thread.Sleep (2);
		}
		return Assert.Single (got);
	}

	[Fact]
	public void Http2PostsFieldsAsMultipartOnHeaderAndGets ()
	{
		StandInServer s = Serve ();
		DortaviaHttp2 http = new DortaviaHttp2 ();
		List<DortaviaEvent> got = Listen (http);
		http.AddHeader ("Content-Type", "multipart/form-data");
		http.AddField ("name", "a b");
		http.post (s.url + "form");
		DortaviaEvent e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, e.name);
		Assert.Equal ("name=a b\nlocal=ch\nfile=:0\n", e.data);
		got.Clear ();
		http.gett (s.url + "ver.txt");
		Assert.Equal ("v1", Wait (got).data);
		got.Clear ();
		http.gett (s.url + "none.txt");
		e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onErrorEvent, e.name);
		Assert.Equal ("404 Not Found", e.data);
		s.Stop ();
	}

	[Fact]
	public void NetCheckPayloadSerializesPublicPropertiesWithGame ()
	{
		NetCheckJsonData d = new NetCheckJsonData ();
		d.url.Add ("http://127.0.0.1/a");
		d.game.projectId = "7";
		d.game.serverId = "s1";
		Assert.Equal ("{\"url\":[\"http://127.0.0.1/a\"],\"socket\":[],\"game\":{\"projectId\":\"7\",\"projectName\":null,\"projectVersion\":null,\"channelId\":null,\"channelVersion\":null,\"userId\":null,\"serverId\":\"s1\"}}", d.Serialize ());
	}
}
