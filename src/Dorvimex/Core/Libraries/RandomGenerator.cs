/*
 * Supplies a shared System.Random that is reseeded from DataBase.CurrentTime after many uses. On
 * top of it, the class provides random picks, weighted name generation from fixed word lists,
 * subset sampling, in-place shuffling and float ranges. It also builds a Base64 token that mixes
 * the current time with cryptographic random bytes.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Dorvimex.Core.Data;

namespace Dorvimex.Core.Libraries
{
	public class RandomGenerator
	{
		public RandomGenerator(){
		}

		static int counter = 0;
		static Random _instance = new Random((int)DataBase.CurrentTime.Ticks);

		//------------------------------------------------------------------------
		static List<string> prefixList = new List<string> {
			"真．",
			"新約．",
			"斬佛",	
			"滅神",
			"黑暗大",
			"飛天",
			"狂氣",
			"咒殺",
			"赤瞳",
			"病嬌",
			"不下",
			"霸王",
			"肌肉",
			"爆乳",
			"潮",
			"宅",
			"鬼神",
			"究極",
			"五秒",
			"御劍",
			"銀月",
			"部落",
			"地獄",
			"黃昏",
			"闇夜",
			"九陽",
			"屠龍",
			"暴走",
			"正義",
			"渾沌",
			"邪惡",
			"巫毒",
			"老馬",
			"人外",
			"萬惡",
			"討魔",
			"謊言",
			"永遠",
			"偉大",
			"護國",
			"銀河",
			"幼幼",
			"魔法",
			"變態",
			"過激",
			"覺醒",
			"怪力",
			"人造",
			"手工",
			"兼職",
			"掃地",
			"八卦",
			"打不倒的",
			"孔明的"
		};

		public static System.Random Instance {
			get {
				counter++;
				// The counter rises on every read of this property, not on every draw, so the
				// generator is replaced after 10000 reads. The seed is the tick count cast to int.
				if (counter > 10000 || _instance == null) {
					_instance = new Random ((int)DataBase.CurrentTime.Ticks);
					counter = 0;
				}

				return _instance;

			}
		}

		static List<string> suffixList = new List<string>
		{
			"少女",
			"廚",
			"娘",
			"手",
			"偽娘",
			"女神",
			"天使",
			"魔王",
			"勇者",
			"戰神",
			"族",
			"軍團",
			"之歌",
			"曲",
			"鬼",
			"呂布",
			"無雙",
			"陷阱",
			"後宮",
			"愛妃",
			"皇帝",
			"霸主",
			"神將",
			"武士",
			"家族",
			"男",
			"控",
			"蘿莉",
			"大叔",
			"大姊姊",
			"阿嬤",
			"劍癡",
			"神箭",
			"龍",
			"咆哮",
			"之怒",
			"總統",
			"主人",
			"女僕",
			"執事",
			"法師",
			"制裁",
			"死神",
			"英雄",
			"巨劍",
			"國軍",
			"鬥士",
			"紳士",
			"教鞭",
			"淑女",
			"鋼彈",
			"牛奶",
			"餅乾",
			"女王",
			"休假中"
		};

		static List<string> presetName = new List<string>
		{
			"義勇軍",
			"正義之槌",
			"替天行道",
			"護國勇士",
			"討魔大軍"
		};


		public static string GenerateCombinedName ()
		{
			string prefix = GetRandomNElementsFromList<string> (prefixList, 1)[0];
			string suffix = GetRandomNElementsFromList<string> (suffixList, 1)[0];
			return prefix + suffix;
		}

		public static string GeneratePresetName ()
		{
			return GetRandomNElementsFromList<string> (presetName, 1)[0];
		}

		public static string GenerateName (int CombinedRate, int PresetRate)
		{
			// Weighted choice: Next returns 0 up to the sum minus 1, so with rates 3 and 1, keys 0
			// to 2 give a combined name and key 3 gives a preset one.
			int key = Instance.Next (CombinedRate + PresetRate);
			if (key < CombinedRate) {
				return GenerateCombinedName ();
			} else {
				return GeneratePresetName ();
			}
		}

		public static T Generate<T>(IList<T> list){
			return list [Instance.Next (list.Count)];
		}

		public static string GetRandomString(int length = 64)
		{
			// The first 8 bytes hold the UTC tick count, lowest byte first, and the rest come from
			// RandomNumberGenerator; length must be at least 8. The default 64 bytes encode to 88
			// Base64 characters.
			ulong tick = (ulong)DateTime.UtcNow.Ticks;
			byte[] outputBlock = new byte[length];
			for (int i=0; i<8; i++)
			{
				outputBlock[i] = (byte)(tick & 0xFF);
				tick >>= 8;
			}

			byte[] randomBlock = new byte[length - 8];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create ())
			{
				rng.GetBytes (randomBlock);
			}
			Array.Copy (randomBlock, 0, outputBlock, 8, randomBlock.Length);

			return Convert.ToBase64String (outputBlock);
		}
		//------------------------------------------------------------------------
		public static List<T> GetRandomNElementsFromList<T>(List<T> list, int n){

			if (list == null) {
				return new List<T> ();
			}

			// When n covers the whole list, the same list object is returned rather than a copy.
			if (list.Count <= n) {
				return list;
			}

			int n1 = n;

			List<T> res = new List<T>();

			for (int i = 0; i < list.Count; i++) {
				// Selection sampling: element i is taken with probability remaining picks over
				// remaining elements. That probability reaches 1 when the two are equal and 0 when
				// no picks are left, so exactly n elements come back in their original order.
				if (Instance.NextDouble () < ((double)n1 / (double)(list.Count - i)))
				{
					res.Add(list[i]);
					n1--;
				}
			}

			return res;
		}

		public static List<T> GetRandomNElementsFromList<T>(IEnumerable<T> list, int n){
			return GetRandomNElementsFromList<T> (new List<T>(list), n);
		}

		//------------------------------------------------------------------------
		//Hold no repeat
		public static void GetRandomSortList<T>(List<T> list)
		{
			// Swaps each position with an index drawn from the whole list; elements are only
			// exchanged, so none is duplicated or lost.
			for (int i = 0; i < list.Count; i++)
			{
				int j = Instance.Next (list.Count);
				T tmp = list[i];

				list[i] = list[j];
				list[j] = tmp;
			}

			return ;
		}

		//------------------------------------------------------------------------
		public static float nextFloat(float a, float b)
		{
			// Maps NextDouble, which lies in [0, 1), linearly onto the span from a to b; if a is
			// greater than b, the values fall in the reversed span.
			double ret = a + Instance.NextDouble () * (b - a);

			return (float)ret;
		}
	}
}
