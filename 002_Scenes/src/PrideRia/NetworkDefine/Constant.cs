/*
 * Holds the network timeout, 60 seconds, as a shared constant.
 */
namespace PrideRia.NetworkDefine 
{
	public class Constant
	{
		/** 通信タイムアウトが発生する時間 */
		public const float TIME_OUT_SECOND = 60.0f;
	}
}
