/*
 * Holds a socket, a fixed 256-byte buffer and a StringBuilder.
 */
using System.Net.Sockets;
using System.Text;

/**
 * @description 客户端发送服务端数据实体
 */
public class StateObject
{
	public Socket workSocket = null;
	public const int BufferSize = 256;
	public byte[] buffer = new byte[BufferSize];
	public StringBuilder sb = new StringBuilder();
}
