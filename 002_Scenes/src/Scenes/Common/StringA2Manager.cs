/*
 * Holds a fixed table from integer ids to display strings, filled by the first instance to wake
 * and read through the static getString. Only that first instance sets _instance; later instances
 * leave their own table unset. Lookups assert that the key exists and then index the dictionary,
 * which throws for a missing key.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRia;

/// <summary>
/// 文字データ A2バージョン.
/// </summary>
namespace Scenes.Common
{
	public class StringA2Manager : MonoBehaviour {
		static StringA2Manager _instance = null;

		Dictionary<int, string> _table; // 中身は
		// nameIdx, name
		void Awake() { Sys.Log("Awake:StringA2Manager");
			// シングルトンだから
			if(_instance == null) {
				_instance = this;

				// Ids fall in separate ranges: two-digit ids, 1001 to 1027, 5001 to 5027, and
				// seven-digit ids.
				this._table = new Dictionary<int, string>() { { 11, "F∞F" }, { 12, "Twinkle Bell" }, { 13, "I♥B" }, { 14, "ArS" }, { 15, "天上天下" }, { 16, "Lancelot" }, { 17, "RE:BERSERK" }, { 18, "POP’N STAR" }, { 1001, "愛童　星夜" }, { 1002, "湊　奏多" }, { 1003, "御剣　晃" }, { 1004, "枢木　皐月" }, { 1005, "枢木　睦月" }, { 1006, "ノア" }, { 1007, "レオン" }, { 1008, "黎朝陽" }, { 1009, "ラビ" }, { 1010, "リュカ" }, { 1011, "日下部　虎彦" }, { 1012, "桃井　恭介" }, { 1013, "鳶倉　アキヲ" }, { 1014, "海部　子規" }, { 1015, "折原　輝" }, { 1016, "若王子　楽" }, { 1017, "竜胆　椿" }, { 1018, "朴木　十夜" }, { 1019, "斑尾　巽" }, { 1020, "杜若　葵" }, { 1021, "轟　一誠" }, { 1022, "赤羽根　双海" }, { 1023, "三千院　鷹通" }, { 1024, "エヴァ・アームストロング" }, { 1025, "山野辺　澪" }, { 1026, "十文字　蛮" }, { 1027, "華房　心" }, { 5001, "WILDアップ" }, { 5002, "POPアップ" }, { 5003, "COOLアップ" }, { 5004, "WILDブースト" }, { 5005, "POPブースト" }, { 5006, "COOLブースト" }, { 5007, "オールWILD" }, { 5008, "オールPOP" }, { 5009, "オールCOOL" }, { 5010, "WILDプレッシャー" }, { 5011, "POPプレッシャー" }, { 5012, "COOLプレッシャー" }, { 5013, "オールスコアアップ" }, { 5014, "スコアボーナス（全体）" }, { 5015, "スコアボーナス（個別）" }, { 5016, "ノーダメージスコアアップ" }, { 5017, "フルコンボボーナス" }, { 5018, "ヒール" }, { 5019, "リカバリー" }, { 5020, "フェニックス" }, { 5021, "パーフェクトチェンジ（回数）" }, { 5022, "パーフェクトチェンジ（確率）" }, { 5023, "ガード（回数）" }, { 5024, "ガード（確率）" }, { 5025, "好感度アップ" }, { 5026, "パーフェクトタイム" }, { 5027, "スコアボーナス（個別）" }, { 1000101, "I am a HERO！" }, { 1000701, "メカニカル☆ラブ" }, { 1001001, "未来ファンタジスタ" }, { 1001401, "手を伸ばせ！" }, { 1002801, "Joker Dream" } };
			}
		}
		void Start() {
		}
		void Update() {
		}
		void OnDestroy() {
			// Clears and drops this instance's table; lookups through _instance need it to still
			// be present.
			this._table.Clear();
			this._table = null;
		}

		// --------------------
		// インターフェース
		// --------------------
		public static string getString(int key_) {
			Sys.Assert(_instance._table.ContainsKey(key_), "dic key error");
			return _instance._table[key_];
		}
	}
}
