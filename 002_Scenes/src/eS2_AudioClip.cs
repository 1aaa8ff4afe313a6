/*
 * AudioClip serializer for the ES2 writer and reader. Write emits a field count, then name, sample
 * count, channel count, frequency and raw samples. Read consumes the fields in that same order and
 * rebuilds the clip once the fifth field is reached.
 */
using UnityEngine;
using System.ComponentModel;

/// <summary>
/// エディタブラウザで表示しない・AudioClipを扱う
/// </summary>
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	/// <summary>
	/// コンストラクタ
	/// データタイプをAudioClip型に設定
	/// </summary>
	public ES2_AudioClip() : base( typeof(AudioClip) ) { key = 25;}
	
	/// <summary>
	/// データを書き出す
	/// </summary>
	/// <param name="data">書き込む AudioClip 型のデータ</param>
	/// <param name="writer">バイナリライタ</param>
	public override void Write (object data, ES2Writer writer)
	{
		AudioClip clip = (AudioClip)data;
		// Field count that Read uses as its loop bound; it must match the number of fields written
		// below.
		writer.writer.Write((byte)5);
		// Samples are interleaved per channel, so a 1000-sample stereo clip needs 2000 floats.
		float[] samples = new float[clip.samples * clip.channels];
		clip.GetData(samples, 0);
		writer.writer.Write(clip.name);
		writer.writer.Write(clip.samples);
		writer.writer.Write(clip.channels);
		writer.writer.Write(clip.frequency);
		writer.Write<float>(samples);
	}
	
	
	/// <summary>
	/// データを読み込む
	/// </summary>
	/// <returns>AudioClip型のデータ</returns>
	/// <param name="reader">バイナリリーダ</param>
	public override object Read(ES2Reader reader)
	{
		AudioClip result = null;
		
		string name = string.Empty;
		int samples = 0;
		int channels = 0;
		int frequency = 0;
		
		int count = reader.reader.ReadByte();
		// With a count below five the loop ends before case 4 and null is returned; above five,
		// the default case returns at i = 5.
		for (int i = 0; i < count; ++i)
		{
			switch (i)
			{
			case 0:
				name = reader.reader.ReadString();
				break;
			case 1:
				samples = reader.reader.ReadInt32();
				break;
			case 2:
				channels = reader.reader.ReadInt32();
				break;
			case 3:
				frequency = reader.reader.ReadInt32();
				break;
			case 4:
				result = AudioClip.Create(name, samples, channels, frequency, false);
				result.SetData(reader.ReadArray<float>(new ES2_float()), 0);
				break;
			default:
				return result;
			}
		}
		
		return result;
	}
}
