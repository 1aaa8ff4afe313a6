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
				err = 1;
				count= 0;
				sno = SNO.WAIT;
				break;
			case SNO.WAIT:
				string chk = name.Substring(count, 1);
				byte[] chbyte = System.Text.Encoding.UTF8.GetBytes(chk);
				int value = 0;
				bool flg = false;
				for (int i = 0; i < chbyte.Length; i++) {
					// Packs the UTF-8 bytes big-endian into one number, so "あ" (E3 81 82) becomes
					// 0xE38182; ranges must use the same form.
					value = value * 256 + chbyte [i];
				}
				// The first matching range wins, so list order matters: a match with flg 0 allows
				// the character, while a match with any other flg stops the search and leaves it
				// forbidden.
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
				return err;
		}

		
		// 0 means still checking; call again until 1, 2 or 3 is returned.
		return 0;
	}
}
