using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Zalraria.lormedex {
    /// <summary>
    /// lormeDexCryptgram - 암호화 modle.
    /// <br/>
    /// Cryptogram modle, Zlib compress and decompress, crypt and decrypt equipment.
    /// </summary>
    public sealed class iChuCryptogram {
        #region: const field :
        /// <summary>
        /// Encode key(sealed constant)
        /// 암호화 기초 문자(고정 상수)
        /// </summary>
        private const string ENCODE_KEY = "PLACEHOLDER_ENCODE_KEY";
        #endregion

        #region: field :
        /// <summary>
        /// Random generator for the key start position(member field).
        /// 키 시작 위치용 난수 생성기(멤버 필드).
        /// </summary>
        private Random _rdm;
        /// <summary>
        /// Encode and decode key byte data.
        /// 입력된 암호화 및 복호화키에 대한 바이트 데이터.
        /// </summary>
        private byte[] _key;
        /// <summary>
        /// _key param data length.
        /// _key 매개 변수 데이터 길이.
        /// </summary>
        private int _limit;
        #endregion
        #region: accessor :
        public byte[] decryptAfter { get { return _after; } }
        /// <summary>
        /// Decrypt after data.
        /// 복호화가 끝난 후 데이터.
        /// </summary>
        private byte[] _after = new byte[0];
        #endregion

        #region: .ctor :
        /// <summary>
        /// Cryptogram constructor.
        /// 암호화 생성자.
        /// </summary>
        public iChuCryptogram() {
            _rdm = new Random(DateTime.Now.Millisecond);
            _key = Encoding.UTF8.GetBytes(ENCODE_KEY);
            _limit = ENCODE_KEY.Length;
        }
        #endregion

        #region: public method :

        /// <summary>
        /// Set Crypt key. not utf-8, unicode in.
        /// 암/복호화 키를 설정합니다, UTF-16으로 입력해주세요.
        /// </summary>
        /// <param name="key">lormeDexCrypt key</param>
        public void setCryptKey(string key) {
            _key = Encoding.UTF8.GetBytes(key);
            _limit = key.Length;
        }

        /// <summary>
        /// Crypt before utf-16 string data.
        /// 암호화 하기 전, 유니코드 문자열을 input하십시오.
        /// </summary>
        /// <param name="ret">cryptor string</param>
        public byte[] cryptStr(string ret) {
            var bret = Encoding.UTF8.GetBytes(ret);

            return crypt(bret);
        }

        public string decryptStr(FileStream reader) {
            var bins = decrypt(reader);

            return Encoding.UTF8.GetString(bins);
        }

        public byte[] cryptBin(byte[] bin, bool zlib = true) {
            return crypt(bin, zlib);
        }
        public byte[] decryptBin(FileStream reader) {
            return decrypt(reader);
        }

        public byte[] decryptBin(byte[] bytes, bool zlib = true) {
            return decrypt(bytes, zlib);
        }

        public string decryptStr(byte[] bytes) {
            var bins = decrypt(bytes);

            return Encoding.UTF8.GetString(bins);
        }
        #endregion
        #region: private method :
        private byte[] crypt(byte[] a, bool zlib = true) {
            byte[] ret = new byte[0];

            using (MemoryStream ret_mem = new MemoryStream()) {
                if(zlib) {
                //1.convert bin zlib compress
                using (GZipStream zip = new GZipStream(ret_mem, CompressionMode.Compress)) {
                    for (int i = 0; i < a.Length; i++) {
                        zip.WriteByte(a[i]);
                        zip.Flush();
                        }
                    }//end:GZipStream
                } else {
                    for (int i = 0; i < a.Length; i++) {
                        ret_mem.WriteByte(a[i]);
                        ret_mem.Flush();
                    }
                }

                //2.get key pos
                int rand = _rdm.Next(0, _limit);

                //3.encode the binary with the byte encoding formula.
                var b = ret_mem.ToArray();
                ret = new byte[b.Length + 1];

                //키 넣기
                ret[0] = (byte)rand;

                //압축한 bin key용
                var key_pos = rand;
                var dir = key_pos == _limit-1 ? false : true;
                for (int i = 0, len = b.Length + 1; i < len; i++) {
                    if (i == 0) continue;//키 삽입을 위해 하나 띄어준다.
                    ret[i] = (byte)(b[i-1] ^ _key[key_pos]);//key encode

                    if (!dir) {
                        key_pos--;
                        if (key_pos < 0) {
                            key_pos = Math.Min(1, _limit - 1);
                            dir = true;
                        }
                    }
                    else {
                        key_pos++;
                        if (key_pos >= _limit) {
                            key_pos = Math.Max(0, key_pos - 2);
                            dir = false;
                        }
                    }
                }
            }//end:MemoryStream

            return ret;
        }

        private byte[] decrypt(FileStream reader) {
            using (MemoryStream ret_mem = new MemoryStream()) {

                //첫번째 바이트 오브젝트
                int rand_key = reader.ReadByte();
                byte[] b = new byte[reader.Length - 1];

                var key_pos = rand_key;
                //방향플래그 true - +, false -
                var dir = key_pos == _limit - 1 ? false : true;

                //decryption iChucrypt.(reversal encode)
                //복호화 수행
                int tmp = 0;
                int bpos = 0;
                while((tmp = reader.ReadByte()) >= 0) {
                    b[bpos++] = (byte)(tmp ^ _key[key_pos]);

                    if (!dir) {
                        key_pos--;
                        if (key_pos < 0) {
                            key_pos = Math.Min(1, _limit - 1);
                            dir = true;
                        }
                    } else {
                        key_pos++;
                        if (key_pos >= _limit) {
                            key_pos = Math.Max(0, key_pos - 2);
                            dir = false;
                        }
                    }
                }

                _after = _decrypt(ret_mem, b);
            }

            return _after;
        }

        private byte[] decrypt(byte[] bytes, bool zlib = true) {
            using (MemoryStream ret_mem = new MemoryStream()) {
                //첫번째 바이트 오브젝트
                int rand_key = bytes[0];
                byte[] b = new byte[bytes.Length -1];

                var key_pos = rand_key;
                //방향플래그 true - +, false -
                var dir = key_pos == _limit - 1 ? false : true;

                //decryption iChucrypt.(reversal encode)
                //복호화 수행
                int tmp = 0;
                int bpos = 0;
                for (int i = 1, len = bytes.Length; i < len; i++) {
                    tmp = bytes[i];
                    b[bpos++] = (byte)(tmp ^ _key[key_pos]);

                    if (!dir) {
                        key_pos--;
                        if (key_pos < 0) {
                            key_pos = Math.Min(1, _limit - 1);
                            dir = true;
                        }
                    }
                    else {
                        key_pos++;
                        if (key_pos >= _limit) {
                            key_pos = Math.Max(0, key_pos - 2);
                            dir = false;
                        }
                    }
                }

                _after = _decrypt(ret_mem, b, zlib);
            }//end:MemoryStream

            return _after;
        }

        private byte[] _decrypt(MemoryStream ms, byte[] tmp, bool zlib = true) {
            byte[] ret = new byte[0];
            ms.Write(tmp, 0, tmp.Length);
            ms.Flush();
            ms.Seek(0, SeekOrigin.Begin);

            int tmpb = 0;
            if (zlib) {
                //unzip bin
                using (Ionic.Zlib.GZipStream zip = new Ionic.Zlib.GZipStream(ms, Ionic.Zlib.CompressionMode.Decompress)) {
                    List<byte> zpos = new List<byte>();
                    tmpb = 0;
                    while ((tmpb = zip.ReadByte()) >= 0) {
                        zpos.Add((byte)tmpb);
                    }

                    ret = zpos.ToArray();
                }
            } else { //no zlib
                ret = ms.ToArray();
            }

            _after = ret;//retriver data.

            return ret;
        }
        #endregion
    }
}
