/*
 * Plain data types for a network check request: lists of URLs and socket addresses, plus a
 * NetCheckJsonData2 holding project, channel, user and server ids. Serialize turns them into JSON
 * through the dortavia JsonSerializer.
 */
using UnityEngine;
using System.Collections.Generic;

using dortavia;

public class NetCheckJsonData{

	/// <summary>
	/// By default both lists are empty and game is a NetCheckJsonData2 whose strings are all null.
	/// The setters accept any value, including null.
	/// </summary>
	private List<string> _url = new List<string>();
	private List<string> _socket = new List<string>();
	private NetCheckJsonData2 _game = new NetCheckJsonData2();

	/// <summary>
	/// 用于检测的url列表
	/// </summary>
	public List<string> url {
		get{ return _url; }
		set{ _url = value; }
	}

	/// <summary>
	/// 用于检测的socket列表
	/// </summary>
	public List<string> socket {
		get{ return _socket; }
		set{ _socket = value; }
	}

	/// <summary>
	/// 向网关请求的项目配置
	/// </summary>
	public NetCheckJsonData2 game {
		get{ return _game; }
		set{ _game = value; }
	}

	/// <summary>
	/// Serializes the whole object, including the nested game block, as it stands at the time of
	/// the call.
	/// </summary>
	public string Serialize(){
		IJsonSerializer serializer = new JsonSerializer();
		var json = serializer.Serialize(this);
		return json;
	}
}

public class NetCheckJsonData2{

	/// <summary>
	/// Every field starts null, and nothing here checks the values before serialization.
	/// </summary>
	private string _projectId;
	private string _projectName;
	private string _projectVersion;
	private string _channelId;
	private string _channelVersion;
	private string _userId;
	private string _serverId;

	/// <summary>
	/// 项目id
	/// </summary>
	public string projectId {
		get{ return _projectId; }
		set{ _projectId = value; }
	}

	/// <summary>
	/// 项目名称
	/// </summary>
	public string projectName {
		get{ return _projectName; }
		set{ _projectName = value; }
	}

	/// <summary>
	/// 项目大版本
	/// </summary>
	public string projectVersion {
		get{ return _projectVersion; }
		set{ _projectVersion = value; }
	}

	/// <summary>
	/// 渠道id
	/// </summary>
	public string channelId {
		get{ return _channelId; }
		set{ _channelId = value; }
	}
	/// <summary>
	/// 渠道大版本
	/// </summary>
	public string channelVersion {
		get{ return _channelVersion; }
		set{ _channelVersion = value; }
	}
	/// <summary>
	/// 用户id
	/// </summary>
	public string userId {
		get{ return _userId; }
		set{ _userId = value; }
	}
	/// <summary>
	/// 要进入的游戏服id
	/// </summary>
	public string serverId {
		get{ return _serverId; }
		set{ _serverId = value; }
	}
}
