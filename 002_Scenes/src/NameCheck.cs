/*
 * Checks a name one character per call. Each character's UTF-8 bytes are packed into an integer
 * and compared with the allowed ranges built by the constructor. Call Init, then call Check
 * repeatedly. It returns 0 while it is still working, then gives the result: 3 if the name is over
 * 10 characters, 1 if every character passes, 2 if any character fails.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;

//初期化だけしていれば、チェック文字を含んでいないかチェックしてくれます
//漢字記号は決まった範囲でチェックしてるだけので、再現させたいとかであれば、データをリストに追加してください。
public partial class NameCheck
{
	public enum SNO{
		INIT,
		WAIT,
		END,
	}
	/// <summary>
	/// min..max is an inclusive packed UTF-8 range. With flg 0 a match allows the character; with
	/// any other flg a match ends the search and the character stays rejected.
	/// </summary>
	public class MCHDATA
	{
		public int min;
		public int max;
		public int flg;
		
		public MCHDATA(int m_min , int m_max ,int m_flg)
		{
			min = m_min;
			max = m_max;
			flg = m_flg;
		}
	}
	
	List<MCHDATA> ckdata;
	SNO sno;
	int count;
	int err;

	/// <summary>
	/// 使える文字の範囲（UTF-8をまとめた値）を作る。acceptChara_の文字も使えるようにする
	/// </summary>
	public NameCheck(List<string> acceptChara_ = null)
	{
		ckdata = new List<MCHDATA>
		{
			new MCHDATA(0x20, 0x7E, 0),             // 半角英数・記号
			new MCHDATA(0xE38080, 0xE380BF, 0),     // 全角スペース・句読点
			new MCHDATA(0xE38181, 0xE38296, 0),     // ひらがな
			new MCHDATA(0xE382A0, 0xE383BF, 0),     // カタカナ
			new MCHDATA(0xE4B880, 0xE9BFBF, 0),     // 漢字
			new MCHDATA(0xEFBC81, 0xEFBD9E, 0),     // 全角英数・記号
		};
		if (acceptChara_ != null)
		{
			foreach (string chara in acceptChara_)
			{
				int value = 0;
				foreach (byte b in Encoding.UTF8.GetBytes(chara))
				{
					// Bytes are packed big-endian, so "あ" (E3 81 82) becomes 0xE38182, which is
					// inside the hiragana range.
					value = value * 256 + b;
				}
				ckdata.Add(new MCHDATA(value, value, 0));
			}
		}
	}

	public void Init()
	{
		sno = SNO.INIT;
	}

	
	public int Check (string name)
	{
		switch (sno) {
			case SNO.INIT:
				if(name.Length > 10)
				{
					return 3;
				}
				// err starts at 1, which means success. An empty name goes straight to END and
				// returns 1.
				err = 1;
				count= 0;
				sno = (name.Length == 0) ? SNO.END : SNO.WAIT;
				break;
			case SNO.WAIT:
				string chk = name.Substring(count, 1);
				byte[] chbyte = System.Text.Encoding.UTF8.GetBytes(chk);
				int value = 0;
				bool flg = false;
				for (int i = 0; i < chbyte.Length; i++) {
					value = value * 256 + chbyte [i];
				}
				for (int i = 0; i < ckdata.Count; i++) {
					if (ckdata [i].flg == 0)
					{
						if(ckdata [i].min <= value && ckdata [i].max >= value)
						{
							flg = true;
							break;
						}
					}
					else
					{
						if(ckdata [i].min <= value && ckdata [i].max >= value)
						{
							break;
						}
					}
				}
				
				if(!flg)
				{
					err = 2;
				}
			
				count += 1;
				if(count >= name.Length)
				{
					sno = SNO.END;
				}

				break;
			case SNO.END:
				// END keeps returning err until Init is called again.
				return err;
		}

		
		return 0;
	}
}
