/*
 * Type tags that choose a holder class and pool in ByteDataBase and that appear verbatim in socket
 * log lines.
 */
using System;

public class ByteDataConst
{
	public static String data_type_short ="short";
	public static String data_type_string ="string";
	public static String data_type_int ="int";	
	public static String data_type_double ="double";	
	public static String data_type_byte ="byte";	
	public static String data_type_byteArray ="byteArray";	
	public static String data_type_long ="long";	
	public static String data_type_float ="float";
}
