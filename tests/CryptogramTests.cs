/*
 * Checks that iChuCryptogram returns what it sealed. Bytes from cryptBin come back through
 * decryptBin when both calls use the same zlib flag. Strings from cryptStr come back through
 * decryptStr, given either the sealed bytes or a stream over a file holding them. A cipher given
 * another key through setCryptKey does not recover the text.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using Zalraria.lormedex;

public class CryptogramTests
{
	[Fact]
	public void BytesComeBackWithAndWithoutZlib()
	{
		var data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7 % 251)).ToArray();
		var cipher = new iChuCryptogram();
		foreach (var zlib in new[] { true, false })
		{
			var sealedBytes = cipher.cryptBin(data, zlib);
			// The first sealed byte is left out of this check, so the test fails if the bytes
			// after it are just the plain input.
			Assert.NotEqual(data, sealedBytes.Skip(1).ToArray());
			// A fresh instance opens the data, so the round trip cannot rest on state kept by the
			// sealing instance.
			Assert.Equal(data, new iChuCryptogram().decryptBin(sealedBytes, zlib));
		}
	}

	[Fact]
	public void StringComesBackFromBytesAndFromAFile()
	{
		const string text = "{\"a\":\"bin/Master01.bin\",\"b\":1024}";
		var cipher = new iChuCryptogram();
		var sealedBytes = cipher.cryptStr(text);
		Assert.Equal(text, cipher.decryptStr(sealedBytes));

		var path = Path.GetTempFileName();
		try
		{
			File.WriteAllBytes(path, sealedBytes);
			using (var reader = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				Assert.Equal(text, new iChuCryptogram().decryptStr(reader));
			}
			using (var reader = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				// decryptBin on a stream gives the UTF-8 bytes of the text that cryptStr sealed.
				Assert.Equal(Encoding.UTF8.GetBytes(text), cipher.decryptBin(reader));
			}
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Fact]
	public void AnotherKeyDoesNotOpenIt()
	{
		var cipher = new iChuCryptogram();
		var sealedBytes = cipher.cryptBin(Encoding.UTF8.GetBytes("resource list"), false);
		var other = new iChuCryptogram();
		other.setCryptKey("another key of the server");
		Assert.NotEqual("resource list", Encoding.UTF8.GetString(other.decryptBin(sealedBytes, false)));
	}

	[Fact]
	public void AOneCharacterKeyOpensWhatItSealed()
	{
		var cipher = new iChuCryptogram();
		cipher.setCryptKey("k");
		Assert.Equal("resource list", cipher.decryptStr(cipher.cryptStr("resource list")));
	}
}
