/*
 * Pairs an outgoing or received buffer with its readable log text.
 */
using System;

/**
 * @description 打印log
 */
public class SocketLog:RequestMessage
{
	public ByteArray bytea;
	public String log;
	public SocketLog()
	{
				
	}
}
