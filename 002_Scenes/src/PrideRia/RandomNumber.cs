using UnityEngine;

namespace PrideRia
{
	/// <summary>
	/// ランダム数値を返すクラス
	/// </summary>
	public class RandomNumber : MonoBehaviour {

		/// <summary>
		/// シード操作用インスペクター項目
		/// </summary>
		public int randomSeed;

		/// <summary>
		/// シード
		/// </summary>
		private uint[] seed = new uint[] {123456789, 362436069, 521288629, 88675123};

		/// <summary>
		/// ランダムのシードを設定する
		/// </summary>
		public void setRandomSeed(int seedNumber)
		{
			// Each state word is derived from the one before, so a seed of 0 still gives a nonzero
			// state.
			uint r = (uint)seedNumber;

			for(uint i = 0; i < 4; ++i) {
				seed[i] = r = 1812433253U * (r ^ (r >> 30)) + i;
			}
		}

		/// <summary>
		/// 乱数を取得する
		/// </summary>
		public uint getRand()
		{
			uint t;
			// A xorshift step over four 32-bit words; the shifts 11, 19 and 8 are fixed by the
			// algorithm, and changing them changes the sequence.
			t = seed[0] ^ ( seed[0] << 11 );
			seed[0] = seed[1];
			seed[1] = seed[2];
			seed[2] = seed[3];
			return seed[3] = (seed[3] ^ (seed[3] >> 19 )) ^ (t ^ (t >> 8));
		}

		/// <summary>
		/// 0から1の乱数を取得する
		/// </summary>
		public float getRandDec()
		{
			uint r = getRand();
			// r can reach 2^32-1, so the result can slightly exceed 1.0.
			float rand01 = (float)((r) / (4294967294.0)); // r/(2^32-2) -> 0から1
			return rand01;
		}

	}
}
