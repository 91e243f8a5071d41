using System.Collections.Generic;
using UnityEngine;

namespace ElviLix {
	/// <summary>
	/// Static front for the native toolkit. Initialize must run before any Send, Get or Set,
	/// because until then the proxy field is null and those calls throw NullReferenceException.
	/// </summary>
	public class SDKProxyManager : MonoBehaviour
	{
		private static GameObject m_GameObject;
        private static ISDKProxy m_SDKProxy = null;

        public static GameObject go { get { return m_GameObject; } }

		public static void Initialize() {
			// Repeat calls return here, so the proxy chosen first is kept. Deinitialize clears the
			// object at once, so a call in the same frame as Deinitialize builds a new one.
			if (m_GameObject != null) {
				return;
			}
			// The host object carries this component and is kept across scene loads by
			// DontDestroyOnLoad.
			m_GameObject = new GameObject("SDKProxyManager", typeof(SDKProxyManager));
			DontDestroyOnLoad (m_GameObject);

            m_SDKProxy = new AndroidSDKProxy();
            // The Android proxy is tried first. SimpleSDK is used only when its InitializeHandler
            // returns false.
            if (m_SDKProxy == null || m_SDKProxy.InitializeHandler() == false) //安卓初始化不成功才用模拟器接口
            {
                m_SDKProxy = SimpleSDK.Load();
                m_SDKProxy.InitializeHandler();
            }
		}

		/// <summary>
		/// After this, m_SDKProxy is null, and every other call throws until Initialize runs again.
		/// </summary>
		public static void Deinitialize() {
			GameObject.Destroy (m_GameObject);
			m_GameObject = null;
			m_SDKProxy.FinalizeHandler ();
		    m_SDKProxy = null;
		}

		public static void Send(JsonObject jsonMsg) {
			// Goes through the string overload so every outgoing message is logged the same way.
			Send (jsonMsg.Serialize ());
		}

		public static void Send(string strJson) {
			DortaviaDebug.Log ("sdk send. strJson : ", strJson);
			m_SDKProxy.Send (strJson);
		}

		public static void FinalizeHandler() {
			m_SDKProxy.FinalizeHandler ();
		}

		public static string Get(string key) {
			return m_SDKProxy.Get (key);
		}

		public static string Get(string key, string value) {
			return m_SDKProxy.Get (key, value);
		}

		public static void Set(string key, string value) {
			m_SDKProxy.Set (key, value);
		}
	}

	/// <summary>
	/// Event names and result codes exchanged with the native side. Codes are strings and are
	/// compared with ==.
	/// </summary>
	public static class ProxyEvent {
		/// <summary>
		/// eventData 中的msg
		/// </summary>
		public const string SDK_MSG = "msg";

		/// <summary>
		/// SDK 检测obb 文件
		/// </summary>
		public static readonly string SDK_CHECK_OBB = "doCheckObb"; //检测obb

		/// <summary>
		/// SDK 保存录音
		/// </summary>
		public static readonly string SDK_SAVE_REC = "doSaveRec"; //保存录音

		/// <summary>
		/// SDK 获取邀请码
		/// </summary>
		public static readonly string SDK_MOUSE_GET_INVITE_CODE = "doAwardInviteInfo"; //SDK 找玩家要邀请码

		/// <summary>
		/// SDK 邀请码活动激活
		/// </summary>
		public static readonly string SDK_MOUSE_ACTIVE_INVITE_CODE = "doAwardInviteActive"; //活动激活

		/// <summary>
		/// SDK 角色奖励的角色列表
		/// </summary>
		public static readonly string SDK_MOUSE_QUERY_ROLE_LIST = "doAwardInviteRole"; //邀请角色列表

		/// <summary>
		/// 打开SDK相册
		/// </summary>
		public static readonly string SDK_PICK_IMAGE = "doPickImage";

		/// <summary>
		/// 多选相册
		/// </summary>
		public static readonly string SDK_MULTI_PICK_IMAGE = "doMultiPickImage";

		/// <summary>
		/// SDK 实名制注册
		/// </summary>
		public static readonly string SDK_REAL_NAME_REGISTER = "doShowRealNameRegister"; //实名制注册

		/// <summary>
		/// SDK 语音录制
		/// </summary>
		public static readonly string SDK_VOICE_RECORD = "doVoiceRecord"; //SDk录制语音

		/// <summary>
		/// SDK 语音转文字
		/// </summary>
		public static readonly string SDK_VOICE_TRANSLATE = "doVoiceTranslate"; //SDK语音转文字

		/// <summary>
		/// 语音录制上传
		/// </summary>
		public static readonly string SDK_VOICE_UPLOAD = "doVoiceRecordUpload";
		/// <summary>
		/// 语音播放
		/// </summary>
		public static readonly string SDK_VOICE_PLAY = "doVoicePlay";
        
		/// <summary>
		/// sdk 初始化
		/// </summary>
		public static readonly string SDK_INIT = "doInit";

		/// <summary>
		/// sdk更新配置
		/// </summary>
		public static readonly string SDK_UPDATE = "doCheckUpdate";

        /// <summary>
        /// sdk 检查权限
        /// </summary>
        public static readonly string SDK_CHECK_REQUISITE_PERMISSIONS = "doCheckRequisitePermissions";
        public static readonly string SDK_CHECK_PERMISSIONS = "doCheckPermissions";

        /// <summary>
        /// sdk登录
        /// </summary>
        public static readonly string SDK_LOGIN = "doLogin";

		/// <summary>
		/// 注册
		/// </summary>
		public static readonly string SDK_REGISTER = "doRegister";

		/// <summary>
		/// 不弹出登录界面登录
		/// </summary>
		public static readonly string SDK_LOGIN_NO_DATA = "doSdkLogin";

		/// <summary>
		/// sdk 登出
		/// </summary>
		public static readonly string SDK_LOGOUT = "doLogout";

		/// <summary>
		/// 打开助手登录
		/// </summary>
		public static readonly string SDK_GAME_ASSISTANT_LOGIN = "doGameAssistantLogin";

		/// <summary>
		/// 游客转正
		/// </summary>
		public static readonly string SDK_TOURIST_TURN = "doTouristsTurn";

		/// <summary>
		/// 分享
		/// </summary>
		public static readonly string SDK_SHARE = "doShare";

		/// <summary>
		/// 支付
		/// </summary>
		public static readonly string SDK_PAY = "doPay";

		/// <summary>
		/// 补单
		/// </summary>
		public static readonly string SDK_REPAIR_PAY = "doSupplyIAP";

		/// <summary>
		/// 游戏退出
		/// </summary>
		public static readonly string SDK_EXIT = "doExit";

		/// <summary>
		/// 实名制成年
		/// </summary>
		public static readonly string CODE_REALNAME_ADULT = "200";

		/// <summary>
		/// 实名制未成年
		/// </summary>
		public static readonly string CODE_REALNAME_NONAGE = "201";

		/// <summary>
		/// 实名制未认证
		/// </summary>
		public static readonly string CODE_REALNAME_UNAUTHOR = "202";

		/// <summary>
		/// 国外游戏区数据
		/// </summary>
		public static readonly string SDK_FOREIGN_GAME_AREA_INFO  = "doForeignGameAreaInfo";

		/// <summary>
		/// 海外fb登录回调
		/// </summary>
		public static readonly string SDK_FOREIGN_FB_LOGIN_CALLBACK = "doForeignFBLoginCallBack";

		/// <summary>
		/// 分享发帖成功后的下发事件
		/// </summary>
		public static readonly string SDK_FB_SHARE_EVENT = "faceBookShare"; 

		/// <summary>
		/// 我要评论
		/// </summary>
		public static readonly string SDK_DO_NAVER_BIND = "doNaverBind";

		/// <summary>
		/// 游戏论坛
		/// </summary>
		public static readonly string SDK_DO_OPEN_CAFA_FORUM = "doOpenCafeForum";

		/// <summary>
		/// 查询naver绑定状态
		/// </summary>
		public static readonly string SDK_DO_QUERY_NAVER_BIND_STATUS = "doQueryNaverBindStatus";

		/// <summary>
		/// 截图分享
		/// </summary>
		public static readonly string SDK_DO_NAVER_SCREENSHOTS = "doNaverScreenshots";

		/// <summary>
		/// 发文分享
		/// </summary>
		public static readonly string SDK_DO_NAVER_POST_ARTICLE = "doNaverPostArticle";

		/// <summary>
		/// 上送进服数据
		/// </summary>
		public static readonly string SDK_SEND_SERVER_INFO = "doSendServerInfo";

        public static readonly string SDK_DO_LEADLOGIN = "doLeadLogin";
        public static readonly string CODE_SUCESS = "100";

		/// <summary>
		/// Same value as CODE_CANCEL, so a check against either code matches both.
		/// </summary>
		public static readonly string CODE_ERROR = "101";

		/// <summary>
		/// sdk错误码 101 取消操作
		/// </summary>
		public static readonly string CODE_CANCEL = "101";

		public static readonly string CODE_GOOGLE_ERROR = "103";

		/// <summary>
		/// Changes jsonObj in place and returns it. eventData gets code "100" and msg, plus obj
		/// only when objInfo is not empty. A null objInfo throws at .Length.
		/// </summary>
		public static JsonObject ResultSuccess(JsonObject jsonObj, string msg, string objInfo = "") {
			JsonObject jsonData = new JsonObject();
			jsonData ["code"] = CODE_SUCESS;
			jsonData [SDK_MSG] = msg;
			if (objInfo.Length != 0) {
				JsonObject obj = new JsonObject (objInfo);
				jsonData["obj"] = obj.m_dict;
			}
			jsonObj["eventData"] = jsonData.m_dict;
			return jsonObj;
		}

		/// <summary>
		/// Same eventData shape as ResultSuccess, but with code "101" and no obj entry.
		/// </summary>
		public static JsonObject ResultFailed(JsonObject jsonObj, string msg) {
			Dictionary<string, string> jsonData = new Dictionary<string, string> ();
			jsonData.Add ("code", CODE_ERROR);
			jsonData.Add (SDK_MSG, msg);
			jsonObj["eventData"] = jsonData;
			return jsonObj;
		}

		/// <summary>
		/// Reads eventData.code. Only "100" counts as success.
		/// </summary>
		public static bool IsSuccess(JsonObject jsonObj) {
			JsonObject jsonData = jsonObj.GetJsonObject ("eventData");
			if (jsonData.GetString ("code") == CODE_SUCESS) {
				return true;
			}
			return false;
		}

		public static bool IsSuccess(string strCode) {
			return strCode == CODE_SUCESS;
		}
	}
}
