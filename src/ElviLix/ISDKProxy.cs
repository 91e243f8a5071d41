using UnityEngine;

namespace ElviLix {
	/// <summary>
	/// SDK平台接口
	/// </summary>
	public interface ISDKProxy
	{
		/// <summary>
		/// 初始化SDK，用以接收SDK的数据
		/// </summary>
		/// <returns>true表示成功</returns>
		bool InitializeHandler();

		/// <summary>
		/// SDK的析构函数
		/// </summary>
		void FinalizeHandler();

		/// <summary>
		/// The two-argument form passes both strings to the platform. SimpleSDK returns empty for
		/// both forms.
		/// </summary>
		string Get(string key);
		string Get(string key, string value);

		void Set(string key, string value);
		void Send(string strJson);
	}
}
