/*
 * Holds one story script as a byte array and reads it forward with a cursor. With an empty path
 * the bytes come from DataManager for the current StoryRapData selection; any other path reads the
 * whole file. Each read copies bytes at _offset and advances it. When too few bytes remain, the
 * read sets _endFlag and returns a sentinel without moving the cursor.
 */
using System.IO;
using System.Text;
using Common.RapData;
using UnityEngine;
using System;
using Scenes.Common;

namespace Common.Adv
{
	public class ReadBinary
	{
		public ReadBinary(string path_)
		{
			// Distinction values 0 to 3 pick the script getter; any other value leaves _buf null,
			// which binaryCheck reports.
			if (path_ == string.Empty)
			{
				if (StoryRapData._selectDistinctionData == 0)
				{
					_buf = DataManager.getTutorialStoryScript(new ushort?((ushort)StoryRapData._selectStoryData));
				}
				else if (StoryRapData._selectDistinctionData == 1)
				{
					ushort? ver = new ushort?((ushort)StoryRapData._selectChapterData);
					_buf = DataManager.getMainStoryScript(ver, new ushort?((ushort)StoryRapData._selectStoryData));
				}
				else if (StoryRapData._selectDistinctionData == 2)
				{
					ushort? ver2 = new ushort?((ushort)StoryRapData._selectClassificationData);
					ushort? ver3 = new ushort?((ushort)StoryRapData._selectChapterData);
					_buf = DataManager.getLoveStoryScript(ver2, ver3, new ushort?((ushort)StoryRapData._selectStoryData));
				}
				else if (StoryRapData._selectDistinctionData == 3)
				{
					ushort? ver4 = new ushort?((ushort)StoryRapData._selectClassificationData);
					ushort? ver5 = new ushort?((ushort)StoryRapData._selectChapterData);
					_buf = DataManager.getEventStoryScript(ver4, ver5, new ushort?((ushort)StoryRapData._selectStoryData));
				}
			}
			else
			{
				FileStream fs = new FileStream(path_, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader(fs);
				// The whole file is read at once, so the later reads never touch the stream.
				_buf = br.ReadBytes((int)br.BaseStream.Length);
				br.Close();
				fs.Close();
				fs = null;
				br = null;
			}
		}

		~ReadBinary()
		{
			_buf = null;
		}

		public string conversionString(int length_)
		{
			// Example: with a 10-byte buffer at offset 8, asking for 4 bytes fails (8 + 4 > 10),
			// sets _endFlag and returns a single space.
			if (_buf.Length < _offset + length_)
			{
				_endFlag = true;
				return " ";
			}
			byte[] strbt = new byte[length_];
			for (int i = 0; i < length_; i++)
			{
				strbt[i] = _buf[_offset + i];
			}
			_offset += length_;
			string str = Encoding.GetEncoding("UTF-8").GetString(strbt);
			return str;
		}

		public int conversion4Bytes()
		{
			if (_buf.Length < _offset + 4)
			{
				_endFlag = true;
				return -1;
			}
			byte[] bt = new byte[]
			{
				_buf[_offset],
				_buf[_offset + 1],
				_buf[_offset + 2],
				_buf[_offset + 3]
			};
			_offset += 4;
			// BitConverter decodes the four bytes in the machine's byte order.
			int re = BitConverter.ToInt32(bt, 0);
			return re;
		}

		public short conversion2Bytes()
		{
			if (_buf.Length < _offset + 2)
			{
				_endFlag = true;
				// -1 is also a valid short, so only getEndFlag tells a real value from the end of
				// the buffer.
				return -1;
			}
			byte[] bt = new byte[]
			{
				_buf[_offset],
				_buf[_offset + 1]
			};
			_offset += 2;
			short re = BitConverter.ToInt16(bt, 0);
			return re;
		}

		public byte conversion1Bytes()
		{
			if (_buf.Length <= _offset)
			{
				_endFlag = true;
				return 0;
			}
			byte[] bt = new byte[]
			{
				_buf[_offset]
			};
			_offset++;
			return bt[0];
		}

		public void changeOffset(int offset_)
		{
			// Moves the cursor only to an offset below the buffer length and leaves _endFlag
			// unchanged.
			if (_buf.Length > offset_)
			{
				_offset = offset_;
			}
		}

		public int getOffset()
		{
			return _offset;
		}

		public bool getEndFlag()
		{
			return _endFlag;
		}

		public bool binaryCheck()
		{
			// False only when no script bytes were loaded.
			bool temp = true;
			if (_buf == null)
			{
				temp = false;
			}
			return temp;
		}


		private byte[] _buf;

		private int _offset;

		private bool _endFlag;
	}
}
