// Stand-in for Easy Save 2's ES2Type, ES2_float, ES2Writer, ES2Reader and ES2InvalidDataException: the base of a type's own reader and writer over a binary stream, and the error of data that cannot be read. ES2Writer.Write<T>(T[]) writes the array as one JSON string, which ES2Reader.ReadArray reads back.
using System;
using System.IO;
using System.Text.Json;

/// <summary>Writes and reads values of one type.</summary>
public abstract class ES2Type
{
	public readonly Type type;
	public int key;

	protected ES2Type(Type type)
	{
		this.type = type;
	}

	public abstract void Write(object data, ES2Writer writer);

	public abstract object Read(ES2Reader reader);
}

public sealed class ES2_float : ES2Type
{
	public ES2_float() : base(typeof(float))
	{
	}

	public override void Write(object data, ES2Writer writer)
	{
		writer.writer.Write((float)data);
	}

	public override object Read(ES2Reader reader)
	{
		return reader.reader.ReadSingle();
	}
}

public class ES2Writer
{
	public BinaryWriter writer;

	public void Write<T>(T[] param)
	{
		writer.Write(JsonSerializer.Serialize(param, ES2.kOptions));
	}
}

public class ES2Reader
{
	public BinaryReader reader;

	/// <summary>Reads an array written by ES2Writer.Write; the type is not needed for that.</summary>
	public T[] ReadArray<T>(ES2Type type)
	{
		return JsonSerializer.Deserialize<T[]>(reader.ReadString(), ES2.kOptions);
	}
}

/// <summary>Data that cannot be read as asked. Not a SystemException (callers catch the two apart).</summary>
public class ES2InvalidDataException : Exception
{
	public ES2InvalidDataException(string message) : base(message)
	{
	}
}
